namespace ZallaRen.Common.Enums;

/// <summary>
/// Type of approach in calculating impulse response.
/// </summary>
public enum ImpulseResponseApproach
{
  /// <summary>
  /// If <see cref="Residual"/> is false, orthogonal or unitary shocks will be used.
  /// If true, shocks equivalent to one standard deviation of the residual will be used.
  /// </summary>
  ResidualUnitary = 0,

  /// <summary>
  /// If <see cref="Residual"/> is false, shocks equivalent to one standard deviation of the endogenous variable will be used.
  /// If true, shocks equivalent to one standard deviation of the residual will be used.
  /// </summary>
  ResidualStandardDeviation = 1,

  /// <summary>
  /// Cholesky approach is used for creating orthogonal impulse response.
  /// </summary>
  Cholesky = 2,

  /// <summary>
  /// Degrees of freedom adjusted Cholesky approach is used for creating orthogonal impulse response.
  /// </summary>
  CholeskyDegreesOfFreedomAdjusted = 3,

  /// <summary>
  /// Shocks equivalent to one standard deviation of the endogenous variable will be used.
  /// </summary>
  StandardDeviation = 4
}
