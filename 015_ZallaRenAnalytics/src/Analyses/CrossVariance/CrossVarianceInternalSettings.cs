using ZallaRen.AnalyticsProperties.Analyses.CrossVariance;

namespace ZallaRen.Analytics.Analyses.CrossVariance;

public partial class CrossVarianceAnalysis {
  /// <summary>
  ///   Immutable record for holding internal settings for Cross variance analysis calculation.
  /// </summary>
  public record CrossVarianceInternalSettings(CrossVarianceProperties Properties, bool NeedsRecalculation);
}
