using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.CrossVariance;

/// <summary>
///   Holds the information about the analysis.
/// </summary>
public class CrossVarianceAnalysisInformation : AnalysisInformationBase {
  /// <inheritdoc />
  public override string AnalysisName => "CrossVariance";

  /// <inheritdoc />
  public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Statistical;

  /// <inheritdoc />
  public override string DisplayName => "Cross variance";

  /// <inheritdoc />
  public override string Description => "Calculates cross variance matrix from a set of input series.";

  /// <inheritdoc />
  public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

  /// <inheritdoc />
  public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Matrix;

  /// <inheritdoc />
  public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.Matrix;
}
