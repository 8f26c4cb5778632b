/*
 * Describes the time chart, which takes time series, yields a chart presentation and passes no
 * capability through. It uses bar-chart graph groups, line width 2.0 with marker size 0.0, the
 * calendar graph hint attribute names, the time chart group information and axis value labels. It
 * keeps the base default of a horizontal calendar axis. Apart from its input capability, names and
 * help topic it matches CategoryChartPresentationInformation.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
  public sealed class TimeChartPresentationInformation : ChartPresentationInformationBase
  {
    public override string AnalysisName => "TimeChart";
    public override string DisplayName => "Time chart";
    public override string Description => "A time chart";

    /// <summary>
    /// TimeSeries input separates this analysis from the category chart, which takes OrdinalSeries.
    /// </summary>
    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;
    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Chart | AnalysisDataCapabilities.Presentation;
    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    public override GraphGroupType GraphGroupType => GraphGroupType.BarChartGraphs;

    public override double LineWidth => 2.0;
    public override double MarkerSize => 0.0;
    public override bool CanPositionRelativeCanvas => true;

    public override string GraphHintTypeAttributeName => "CalendarGraphHintType";
    public override string GraphHintGroupAttributeName => "CalendarGraphHintGroup";
    public override string GraphHintSortOrderAttributeName => "CalendarGraphHintSortOrder";
    public override IEnumerable<GraphGroupInformation> GraphGroupTypes => GraphGroupInformation.TimeChartGroupInformationInstances;
    public override bool SupportsAxisValueLabels => true;
    public override string HelpTopic => "timechartanalysis";
  }
}
