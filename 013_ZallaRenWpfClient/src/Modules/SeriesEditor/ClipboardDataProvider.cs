/*
 * Exposes clipboard contents as nested lists of strings by handing the injected clipboard accessor
 * to ClipboardHelper.ParseClipboardData on each request; no state beyond the accessor is kept.
 */
using System.Collections.Generic;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.SeriesEditor
{
    public sealed class ClipboardDataProvider : IClipboardDataProvider
    {
        private readonly IClipboardAccessor m_clipboardAccessor;

        public ClipboardDataProvider(IClipboardAccessor clipboardAccessor)
        {
            m_clipboardAccessor = clipboardAccessor;
        }

        IList<IList<string>> IClipboardDataProvider.GetClipboardData()
        {
            return ClipboardHelper.ParseClipboardData(m_clipboardAccessor);
        }
    }
}
