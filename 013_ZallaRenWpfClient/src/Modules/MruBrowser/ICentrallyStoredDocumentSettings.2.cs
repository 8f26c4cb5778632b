/*
 * Contract for centrally stored document settings: recent files, templates and expressions plus
 * pinned files, each mapped to a DateTime, with an asynchronous Load.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.MruBrowser
{
    public interface ICentrallyStoredDocumentSettings
    {
        IDictionary<Mri, DateTime> RecentlyUsedFiles { get; }
        IDictionary<Mri, DateTime> RecentlyUsedTemplates { get; }
        IDictionary<string, DateTime> RecentlyUsedExpressions { get; }

        IDictionary<Mri, DateTime> PinnedFiles { get; }

        Task Load();
    }
}
