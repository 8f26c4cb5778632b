using System;
using ZallaRen.AnalyticsProperties.Services.EventSubscription;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.EventSubscriptions;

/// <summary>
/// One change of a stored item as the event subscription listener reports it: the item's path, its
/// path after a copy, move or rename, the kind of change, when it happened, the subscribed path it
/// was reported under, and whether it happened before this session started.
/// </summary>
public sealed record ItemUpdatedPayload(Mri Path, Mri? NewPath, UpdateType Update, DateTime Timestamp, Mri? SubscriptionPath, bool IsOld);
