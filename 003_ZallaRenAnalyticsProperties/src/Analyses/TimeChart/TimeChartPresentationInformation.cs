/*
 * Describes the time chart as a shared, stateless object over time series. It defaults to Line
 * groups drawn 2 wide without markers, keeps the inherited calendar horizontal axis, and stores
 * graph hints under the calendar attribute names. It offers the time-chart group list, from Line
 * through Bubble.
 */
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public sealed class TimeChartPresentationInformation : ChartPresentationInformationBase
    {
        /// <summary>
        /// Holds no per-use state, so one shared instance serves every caller.
        /// </summary>
        public static TimeChartPresentationInformation Instance { get; } = new TimeChartPresentationInformation();

        public override string AnalysisName => "TimeChart";
        public override string DisplayName => "Time chart";
        public override string Description => "A time chart";
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Chart | AnalysisDataCapabilities.Presentation;
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
        /// <summary>
        /// New groups start as Line; GraphGroupInformation gives that type an open series count
        /// from zero upward.
        /// </summary>
        public override GraphGroupType GraphGroupType => GraphGroupType.Line;
        public override double LineWidth => 2;
        public override double MarkerSize => 0;
        public override bool CanPositionRelativeCanvas => true;
        public override string GraphHintTypeAttributeName => "CalendarGraphHintType";
        public override string GraphHintGroupAttributeName => "CalendarGraphHintGroup";
        public override string GraphHintSortOrderAttributeName => "CalendarGraphHintSortOrder";
        /// <summary>
        /// Includes Bubble, whose range rule also trims non-positive bubble values unless negatives
        /// are requested.
        /// </summary>
        public override IEnumerable<GraphGroupInformation> GraphGroupTypes => GraphGroupInformation.TimeChartGroupInformationInstances;
        /// <summary>
        /// Axis value labels are supported here, unlike in the scatter presentations, which turn
        /// them off.
        /// </summary>
        public override bool SupportsAxisValueLabels => true;
        public override string HelpTopic => "timechartanalysis";
    }
}
