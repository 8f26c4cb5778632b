/*
 * Describes the category chart, which takes ordinal series and yields a chart presentation while
 * passing no capability through. It uses bar-chart graph groups, line width 2.0 with marker size
 * 0.0, the calendar graph hint attribute names, the time chart group information and axis value
 * labels. Except for its input capability, names and help topic it matches
 * TimeChartPresentationInformation. It keeps the base default of a horizontal calendar axis and
 * inherits the DataLanguage setup from the base class.
 */
using System.Collections.Generic;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
  public sealed class CategoryChartPresentationInformation : ChartPresentationInformationBase
  {
    public override string AnalysisName => "CategoryChart";
    public override string DisplayName => "Category chart";
    public override string Description => "A category chart";

    /// <summary>
    /// OrdinalSeries here, instead of TimeSeries, is what separates this analysis from the time
    /// chart.
    /// </summary>
    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.OrdinalSeries;
    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Chart | AnalysisDataCapabilities.Presentation;
    /// <summary>
    /// None means that capabilities of the input are not carried on to the output.
    /// </summary>
    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    public override GraphGroupType GraphGroupType => GraphGroupType.BarChartGraphs;
    public override double LineWidth => 2.0;
    /// <summary>
    /// The scatter charts set this to 8.0 and the line width to 0.0, the reverse of this one.
    /// </summary>
    public override double MarkerSize => 0.0;
    public override bool CanPositionRelativeCanvas => true;
    public override string GraphHintTypeAttributeName => "CalendarGraphHintType";
    public override string GraphHintGroupAttributeName => "CalendarGraphHintGroup";
    public override string GraphHintSortOrderAttributeName => "CalendarGraphHintSortOrder";
    public override IEnumerable<GraphGroupInformation> GraphGroupTypes => GraphGroupInformation.TimeChartGroupInformationInstances;
    public override bool SupportsAxisValueLabels => true;
    public override string HelpTopic => "categorychartanalysis";
  }
}
