namespace ZallaRen.WpfClient.Modules.EventSubscriptions;

/// <summary>
/// A change reported for one of the user's subscriptions. A startup event stands for the changes
/// made while the program was not running; a change of the user's own is made on this machine.
/// </summary>
public sealed record SubscriptionUpdatedPayload(ItemUpdatedPayload Payload, bool IsStartupEvent, bool IsOwnChange, EventSubscription Subscription);
