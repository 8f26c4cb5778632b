namespace ZallaRen.Common.Enums;

/// <summary>
/// Defines the perspective of co-integration rank calculation.
/// </summary>
public enum CointegrationRankPerspective
{
  /// <summary>
  /// Rank is calculated using the maximum eigenvalue method.
  /// </summary>
  MaximumEigenvalue = 0,

  /// <summary>
  /// Rank is calculated using the trace statistic.
  /// </summary>
  Trace = 1
}
