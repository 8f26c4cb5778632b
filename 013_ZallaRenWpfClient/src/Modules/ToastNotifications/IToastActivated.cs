/*
 * Receives activation of a toast notification as the toolkit's compat event arguments.
 */
using Microsoft.Toolkit.Uwp.Notifications;

namespace ZallaRen.WpfClient.Modules.ToastNotifications
{
    public interface IToastActivated
    {
        void OnToastActivated(ToastNotificationActivatedEventArgsCompat toastArgs);
    }
}
