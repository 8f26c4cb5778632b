namespace ZallaRen.WpfClient.Modules.Notifications
{
    /// <summary>
    /// Event for when new notifications are available.
    /// </summary>
    /// <param name="HasNewNotifications">Whether new notifications exist.</param>
    public record NewNotificationsEvent(bool HasNewNotifications = false) { }
}
