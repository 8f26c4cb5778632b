#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// Style of a connector end on the timeline
    /// </summary>
    public enum ArrowStyle
    {
        /// <summary>
        /// Simple arrow style
        /// </summary>
        Arrow,

        /// <summary>
        /// Filled arrow style
        /// </summary>
        FilledArrow,

        /// <summary>
        /// Diamond style
        /// </summary>
        Diamond
    }
}
