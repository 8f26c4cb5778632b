using System;
using System.Windows.Input;

namespace ZallaRen.WpfClient.Utilities
{
    /// <summary>
    /// Shows the wait cursor over the application until disposed, then the cursor that was shown
    /// before.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor m_previous;

        public WaitCursor()
        {
            m_previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = m_previous;
        }
    }
}
