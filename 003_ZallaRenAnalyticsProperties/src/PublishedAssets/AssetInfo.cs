namespace ZallaRen.AnalyticsProperties.PublishedAssets;
/// <summary>
/// Contains information about an asset.
/// </summary>
/// <param name="ReportLink">The link to the report that contains this asset.</param>
public record class AssetInfo(string ReportLink);
