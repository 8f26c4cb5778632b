/*
 * Pairs a region key with the series code the server returned for it.
 */
namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public record RegionItem(RegionKey Region, string SeriesCode);
