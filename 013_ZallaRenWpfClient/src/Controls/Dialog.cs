using System.Windows;

namespace ZallaRen.WpfClient.Controls
{
    /// <summary>
    /// Base window of the client's dialogs: it closes with a result and tells the error
    /// notification whether it may show over it.
    /// </summary>
    public class Dialog : Window, IWindow, IWindowView
    {
        public Dialog()
        {
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public virtual bool AllowErrorNotification => true;

        public virtual bool AllowUserErrorNotification => true;

        /// <summary>
        /// Setting DialogResult closes a window shown by ShowDialog.
        /// </summary>
        public virtual void Close(bool result)
        {
            DialogResult = result;
        }
    }
}
