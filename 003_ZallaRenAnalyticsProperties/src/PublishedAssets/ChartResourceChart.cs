using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
    /// <summary>
    /// Contains information on how to draw the chart.
    /// </summary>
    /// <param name="CachedResultVersion">The version of <see cref="CachedResult"/>.</param>
    /// <param name="CachedResult">When the chart is drawn, it is kept alive as a result.
    /// When the chart is opened in an analysis worksheet, the cached-result serves as
    /// the worksheet.</param>
    /// <param name="Image">Describes the image to use. If <see cref="CachedResult"/> is not
    /// null, then it holds that the image is redrawn from the <see cref="CachedResult"/>,
    /// rather than calculated from <see cref="ChartView.Chart"/>.</param>
    public record ChartResourceChart(
        int CachedResultVersion,
        ReadOnlyCalculationResult? CachedResult,
        ChartImage? Image)
    {
        /// <summary>
        /// The image stays null here because it is redrawn from the cached result.
        /// </summary>
        public static ChartResourceChart FromCachedResult(int version, ReadOnlyCalculationResult cachedResult)
            => new(
                version,
                cachedResult,
                Image: null);

        /// <summary>
        /// With no cached result there is nothing to version, so the version is 0. The image is
        /// then used as given rather than redrawn.
        /// </summary>
        public static ChartResourceChart FromImage(ChartImage image)
            => new(
                CachedResultVersion: 0,
                CachedResult: null,
                Image: image);
    }
}
