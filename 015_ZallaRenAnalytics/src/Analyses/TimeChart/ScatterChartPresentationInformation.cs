/*
 * Describes the scatter chart, which takes time series, yields a chart presentation and passes no
 * capability through. It uses scatter graph groups, 8.0 markers with zero line width, the scatter
 * graph hint attribute names and the scatter group information. It turns off relative canvas
 * positioning, axis value labels and the horizontal calendar axis, and inherits the DataLanguage
 * setup and the export support from the base class. Apart from its input capability, names and
 * help topic it matches OrdinalScatterChartPresentationInformation.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
  public sealed class ScatterChartPresentationInformation : ChartPresentationInformationBase
  {
    public override string AnalysisName => "ScatterChart";
    public override string DisplayName => "Scatter chart";
    public override string Description => "A scatter chart";

    /// <summary>
    /// Time series input is what separates this analysis from the category scatter chart, which
    /// takes OrdinalSeries.
    /// </summary>
    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;
    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Chart | AnalysisDataCapabilities.Presentation;
    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    public override GraphGroupType GraphGroupType => GraphGroupType.ScatterChartGraphs;

    public override double LineWidth => 0.0;
    public override double MarkerSize => 8.0;
    public override bool CanPositionRelativeCanvas => false;

    public override string GraphHintTypeAttributeName => "ScatterGraphHintType";
    public override string GraphHintGroupAttributeName => "ScatterGraphHintGroup";
    public override string GraphHintSortOrderAttributeName => "ScatterGraphHintSortOrder";
    public override IEnumerable<GraphGroupInformation> GraphGroupTypes => GraphGroupInformation.ScatterChartGroupInformationInstances;
    public override bool SupportsAxisValueLabels => false;
    /// <summary>
    /// Overrides the base default of true, so this chart has no horizontal calendar axis even
    /// though its input is time series.
    /// </summary>
    public override bool HasHorizontalCalendarAxis => false;
    public override string HelpTopic => "scatterchartanalysis";
  }
}
