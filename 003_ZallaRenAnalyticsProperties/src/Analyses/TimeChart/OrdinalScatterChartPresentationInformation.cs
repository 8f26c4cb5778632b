/*
 * Describes the category scatter chart as a shared, stateless object. It applies the scatter
 * chart's settings to ordinal instead of time series: ScatterLine as the default group, markers
 * without connecting lines, the scatter hint attribute names and group list, and no calendar axis
 * or axis value labels. It differs from the scatter chart only in its names and help topic.
 */
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public sealed class OrdinalScatterChartPresentationInformation : ChartPresentationInformationBase
    {
        /// <summary>
        /// Holds no per-use state, so one shared instance serves all callers.
        /// </summary>
        public static OrdinalScatterChartPresentationInformation Instance { get; } = new OrdinalScatterChartPresentationInformation();

        public override string AnalysisName => "OrdinalScatterChart";
        public override string DisplayName => "Category scatter chart";
        public override string Description => "A category scatter chart";
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.OrdinalSeries;
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Chart | AnalysisDataCapabilities.Presentation;
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
        public override GraphGroupType GraphGroupType => GraphGroupType.ScatterLine;
        /// <summary>
        /// A line width of zero with a marker size of 8 means points are drawn alone by default.
        /// </summary>
        public override double LineWidth => 0;
        public override double MarkerSize => 8;
        public override bool CanPositionRelativeCanvas => false;
        public override string GraphHintTypeAttributeName => "ScatterGraphHintType";
        public override string GraphHintGroupAttributeName => "ScatterGraphHintGroup";
        public override string GraphHintSortOrderAttributeName => "ScatterGraphHintSortOrder";
        /// <summary>
        /// Only ScatterLine and ScatterBubble are offered, and both take their horizontal positions
        /// from series[0].
        /// </summary>
        public override IEnumerable<GraphGroupInformation> GraphGroupTypes => GraphGroupInformation.ScatterChartGroupInformationInstances;
        public override bool SupportsAxisValueLabels => false;
        /// <summary>
        /// Overrides the base default of true, because the horizontal axis is driven by series
        /// values rather than by dates.
        /// </summary>
        public override bool HasHorizontalCalendarAxis => false;
        public override string HelpTopic => "categoryscatterchartanalysis";
    }
}
