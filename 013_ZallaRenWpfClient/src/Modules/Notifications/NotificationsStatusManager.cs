using Prism.Events;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.Notifications
{
    /// <summary>
    /// The status bar item that shows whether there are notifications the user has not seen
    /// (<see cref="NewNotificationsEvent"/>), and the activity that shows them.
    /// </summary>
    public sealed class NotificationsStatusManager : ViewModelBase
    {
        private bool m_hasNewNotifications;

        public NotificationsStatusManager(string activityName, IEventAggregator eventAggregator)
        {
            ActivityName = activityName;
            eventAggregator.GetEvent<NewNotificationsEvent>().Subscribe(value => HasNewNotifications = value, true);
        }

        public string ActivityName { get; }

        public bool HasNewNotifications
        {
            get => m_hasNewNotifications;
            private set => UpdateProperty(ref m_hasNewNotifications, value);
        }
    }
}
