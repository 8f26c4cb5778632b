/*
 * Describes the category pie chart: it takes ordinal series and produces a chart presentation. It
 * inherits the Presentations group and the stored data language from
 * PieChartPresentationInformationBase.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Collections;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.Analyses.PieChart
  {
  /// <summary>
  /// Analysis information for Category Pie Chart
  /// </summary>
  public sealed class CategoryPieChartPresentationInformation : PieChartPresentationInformationBase
    {
    public override string AnalysisName => "OrdinalPieChart";

    public override string DisplayName => "Pie chart";

    public override string Description => "A pie chart";

    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.OrdinalSeries;

    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Chart | AnalysisDataCapabilities.Presentation;

    /// <summary>
    /// No capabilities are passed on to later analyses.
    /// </summary>
    public override AnalysisDataCapabilities TransitiveCapabilities { get { return AnalysisDataCapabilities.None; } }
    }
  }
