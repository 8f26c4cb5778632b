using Prism.Events;

namespace ZallaRen.WpfClient.Modules.Newsfeed;

/// <summary>
/// Whether there are news items the user has not seen; the start page publishes false when it is shown.
/// </summary>
public sealed class NewNewsItemEvent : PubSubEvent<bool>
{
}
