/*
 * Describes the category chart as a shared, stateless object. Its settings match the time chart's:
 * Line as the default group, 2-wide lines without markers, the calendar graph hint attribute names
 * and the same group list. It differs only in its names, its help topic and its OrdinalSeries
 * input.
 */
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public sealed class CategoryChartPresentationInformation : ChartPresentationInformationBase
    {
        /// <summary>
        /// Holds no per-use state, so this one instance serves every caller.
        /// </summary>
        public static CategoryChartPresentationInformation Instance { get; } = new CategoryChartPresentationInformation();

        public override string AnalysisName => "CategoryChart";
        public override string DisplayName => "Category chart";
        public override string Description => "A category chart";
        /// <summary>
        /// Takes ordinal rather than time series, yet does not override HasHorizontalCalendarAxis,
        /// so it keeps the base value of true.
        /// </summary>
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.OrdinalSeries;
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Chart | AnalysisDataCapabilities.Presentation;
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
        public override GraphGroupType GraphGroupType => GraphGroupType.Line;
        public override double LineWidth => 2;
        public override double MarkerSize => 0;
        public override bool CanPositionRelativeCanvas => true;
        public override string GraphHintTypeAttributeName => "CalendarGraphHintType";
        public override string GraphHintGroupAttributeName => "CalendarGraphHintGroup";
        public override string GraphHintSortOrderAttributeName => "CalendarGraphHintSortOrder";
        /// <summary>
        /// This is the same list object the time chart returns, so bubble groups are offered here
        /// as well.
        /// </summary>
        public override IEnumerable<GraphGroupInformation> GraphGroupTypes => GraphGroupInformation.TimeChartGroupInformationInstances;
        public override bool SupportsAxisValueLabels => true;
        public override string HelpTopic => "categorychartanalysis";
    }
}
