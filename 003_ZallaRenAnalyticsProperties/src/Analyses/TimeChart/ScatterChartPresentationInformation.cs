/*
 * Describes the scatter chart as a shared, stateless object over time series. It defaults to
 * ScatterLine groups drawn as size-8 markers with no lines. It stores its hints under the scatter
 * attribute names, offers only the scatter group list, and turns off both the calendar horizontal
 * axis and axis value labels.
 */
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public sealed class ScatterChartPresentationInformation : ChartPresentationInformationBase
    {
        /// <summary>
        /// Holds no per-use state, so one shared instance serves all callers.
        /// </summary>
        public static ScatterChartPresentationInformation Instance { get; } = new ScatterChartPresentationInformation();

        public override string AnalysisName => "ScatterChart";
        public override string DisplayName => "Scatter chart";
        public override string Description => "A scatter chart";
        /// <summary>
        /// Takes time series as input, yet HasHorizontalCalendarAxis below is false, because the
        /// dates only pair values across series instead of forming an axis.
        /// </summary>
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Chart | AnalysisDataCapabilities.Presentation;
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
        public override GraphGroupType GraphGroupType => GraphGroupType.ScatterLine;
        /// <summary>
        /// Zero line width plus size-8 markers draw each pair as a point without connecting lines.
        /// </summary>
        public override double LineWidth => 0;
        public override double MarkerSize => 8;
        public override bool CanPositionRelativeCanvas => false;
        public override string GraphHintTypeAttributeName => "ScatterGraphHintType";
        public override string GraphHintGroupAttributeName => "ScatterGraphHintGroup";
        public override string GraphHintSortOrderAttributeName => "ScatterGraphHintSortOrder";
        /// <summary>
        /// Limited to ScatterLine and ScatterBubble, whose range rules apply the horizontal log
        /// setting to series[0].
        /// </summary>
        public override IEnumerable<GraphGroupInformation> GraphGroupTypes => GraphGroupInformation.ScatterChartGroupInformationInstances;
        public override bool SupportsAxisValueLabels => false;
        public override bool HasHorizontalCalendarAxis => false;
        public override string HelpTopic => "scatterchartanalysis";
    }
}
