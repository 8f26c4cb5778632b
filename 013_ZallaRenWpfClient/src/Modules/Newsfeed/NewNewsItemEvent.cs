namespace ZallaRen.WpfClient.Modules.Newsfeed;

/// <summary>
/// Immutable payload; false means listeners hide the new-items notice.
/// </summary>
public record NewNewsItemEvent(bool HasNewItems);
