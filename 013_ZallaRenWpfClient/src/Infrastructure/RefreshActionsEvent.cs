using Prism.Events;

namespace ZallaRen.WpfClient.Infrastructure;

/// <summary>
/// Published, without a payload, when the state that decides which actions are offered has
/// changed, so that the offered actions are worked out again.
/// </summary>
public class RefreshActionsEvent : PubSubEvent
{
}
