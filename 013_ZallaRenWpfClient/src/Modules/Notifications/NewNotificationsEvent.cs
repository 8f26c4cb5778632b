using Prism.Events;

namespace ZallaRen.WpfClient.Modules.Notifications
{
    /// <summary>
    /// Whether there are notifications the user has not seen; the start page publishes false when it is shown.
    /// </summary>
    public sealed class NewNotificationsEvent : PubSubEvent<bool> { }
}
