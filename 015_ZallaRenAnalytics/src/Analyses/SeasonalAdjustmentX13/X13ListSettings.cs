namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;

/// <summary>
/// Links one X13 output channel of a list to its input: the source list and channel, and the
/// output list and channel.
/// </summary>
public sealed record X13ListSettings(string SourceListId, string ListId, string SourceChannelId, string ChannelId);
