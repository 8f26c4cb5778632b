using System;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Modules.ToastNotifications
{
    /// <summary>
    /// What the desktop notices of the client share: the application's icon beside the text.
    /// </summary>
    public abstract class WindowsToastNotificationBase
    {
        protected static readonly Lazy<Image> IconImage = new Lazy<Image>(() => new Image
        {
            Source = Application.Current?.MainWindow?.Icon,
            Width = 32,
            Height = 32,
        });
    }
}
