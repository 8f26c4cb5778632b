using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZallaRen.WpfClient.Infrastructure;

public enum NotificationType
{
    Update,
    Error
}

/// <summary>
/// A message in the notification bar of the main window. <see cref="CloseAction"/> is called when
/// the user clicks the notification (false) or its close button (true) and returns whether the
/// notification goes away.
/// </summary>
public sealed class Notification
{
    public Notification(NotificationType type, string message, Func<bool, bool> closeAction)
    {
        Type = type;
        Message = message;
        CloseAction = closeAction;
    }

    public NotificationType Type { get; }

    public string Message { get; }

    public Func<bool, bool> CloseAction { get; }
}

/// <summary>
/// The notifications that the main window shows.
/// </summary>
public interface INotificationService
{
    ReadOnlyObservableCollection<Notification> Notifications { get; }

    void Add(Notification notification);

    /// <summary>
    /// Removes every notification of the type.
    /// </summary>
    void RemoveType(NotificationType type);
}

public sealed class NotificationService : INotificationService
{
    private readonly ObservableCollection<Notification> m_notifications = new();

    public NotificationService()
    {
        Notifications = new ReadOnlyObservableCollection<Notification>(m_notifications);
    }

    public ReadOnlyObservableCollection<Notification> Notifications { get; }

    public void Add(Notification notification)
    {
        m_notifications.Add(notification);
    }

    public void RemoveType(NotificationType type)
    {
        foreach (var notification in m_notifications.Where(n => n.Type == type).ToList())
            m_notifications.Remove(notification);
    }
}
