/*
 * Groups a calculation result with its chart image and an optional live-data last-updated time,
 * which can be null.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.PublishedAssets;

namespace ZallaRen.ClientContract.Publish;

public record ChartData(
    ReadOnlyCalculationResult Chart,
    ChartImage Image,
    DateTimeOffset? LiveDataLastUpdated);
