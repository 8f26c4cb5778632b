using ZallaRen.Services.Events;

namespace ZallaRen.WpfClient.Modules.EventSubscriptions;

/// <summary>
/// Published for each change that matches a subscription of the user.
/// </summary>
public sealed class EventSubscriptionEvent : EventBase<SubscriptionUpdatedPayload>
{
}
