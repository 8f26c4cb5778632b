using System.Collections.Generic;
using Prism.Events;

namespace ZallaRen.WpfClient.Modules.CalendarRelease;

/// <summary>
/// Releases added to or removed from the favorites (after the settings have changed).
/// </summary>
public sealed class ApplyFavoriteStatusEvent : PubSubEvent<ApplyFavoriteStatusPayload>
{
}

public sealed record ApplyFavoriteStatusPayload(IList<string> PrimaryNames, bool IsAdd);
