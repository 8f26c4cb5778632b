/*
 * Supplies the fixed metadata for the slice analysis: its name, its place among the
 * transformations, and that it takes time series and produces ordinal series, with no transitive
 * capabilities declared.
 */
namespace ZallaRen.Analytics.Analyses.Slice
{
  using ZallaRen.AnalyticsProperties;

  /// <summary>
  /// Describes the slice analysis
  /// </summary>
  public class SliceAnalysisInformation : AnalysisInformationBase
  {
    public override string AnalysisName => "Slice";

    public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Transformations;

    public override string DisplayName => "Slice";

    public override string Description => "Slices input series into multiple output series based on periodicity criteria.";

    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.OrdinalSeries;

    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
  }
}
