/*
 * Describes the category scatter chart, which takes ordinal series, yields a chart presentation
 * and passes no capability through. It uses scatter graph groups, 8.0 markers with zero line
 * width, the scatter graph hint attribute names and the scatter group information. It turns off
 * relative canvas positioning, axis value labels and the horizontal calendar axis. Apart from its
 * input capability, names and help topic it matches ScatterChartPresentationInformation.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
  public sealed class OrdinalScatterChartPresentationInformation : ChartPresentationInformationBase
  {
    public override string AnalysisName => "OrdinalScatterChart";
    public override string DisplayName => "Category scatter chart";
    public override string Description => "A category scatter chart";

    /// <summary>
    /// Ordinal input is what separates this analysis from ScatterChartPresentationInformation,
    /// which takes TimeSeries.
    /// </summary>
    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.OrdinalSeries;
    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Chart | AnalysisDataCapabilities.Presentation;
    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    public override GraphGroupType GraphGroupType => GraphGroupType.ScatterChartGraphs;

    /// <summary>
    /// A line width of 0.0 with a marker size of 8.0 shows points only, unlike the 2.0 line and
    /// zero marker of the time chart.
    /// </summary>
    public override double LineWidth => 0.0;
    public override double MarkerSize => 8.0;
    public override bool CanPositionRelativeCanvas => false;

    public override string GraphHintTypeAttributeName => "ScatterGraphHintType";
    public override string GraphHintGroupAttributeName => "ScatterGraphHintGroup";
    public override string GraphHintSortOrderAttributeName => "ScatterGraphHintSortOrder";
    public override IEnumerable<GraphGroupInformation> GraphGroupTypes => GraphGroupInformation.ScatterChartGroupInformationInstances;
    public override bool SupportsAxisValueLabels => false;
    /// <summary>
    /// Overrides the base default of true, because category positions do not lie on a calendar
    /// axis.
    /// </summary>
    public override bool HasHorizontalCalendarAxis => false;
    public override string HelpTopic => "categoryscatterchartanalysis";
  }
}
