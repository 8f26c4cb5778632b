namespace ZallaRen.Common.Enums;

/// <summary>
/// Tells which type of test statistic to show in ChartValues.
/// </summary>
public enum TestStatisticType
{
  /// <summary>
  /// Plots the Ljung-Box Q test statistic (Box-Pierce adjustment not supported)
  /// </summary>
  Qstat = 0,

  /// <summary>
  /// Plots the Ljung-Box Q test statistic with Box-Pierce adjustment
  /// </summary>
  QstatAdjusted = 1,

  /// <summary>
  /// Plots the F test statistic
  /// </summary>
  Fstat = 2,

  /// <summary>
  /// Plots the Chi-Squared test statistic
  /// </summary>
  Chi2 = 3,

  /// <summary>
  /// Plots the Skewness statistic
  /// </summary>
  Skewness = 4,

  /// <summary>
  /// Plots the Kurtosis statistic
  /// </summary>
  Kurtosis = 5,

  /// <summary>
  /// Plots the Jarque-Bera statistic
  /// </summary>
  JarqueBera = 6,

  /// <summary>
  /// Plots the Johansen chi2 statistic
  /// </summary>
  JohansenCointegrationRankTest = 7,

  /// <summary>
  /// Plots the Pesaran, Shin, and Smith chi2 statistic for the co-integration rank test
  /// </summary>
  PSSCointegrationRankTest = 8,

  /// <summary>
  /// Plots the Johansen's tau statistic
  /// </summary>
  Tau = 9,

  /// <summary>
  /// Plots the z score statistic
  /// </summary>
  Zscore = 10,

  /// <summary>
  /// Plots no test statistic
  /// </summary>
  None = 11,

  /// <summary>
  /// A chi-squared distributed statistic (portmanteau, skewness, kurtosis, Jarque-Bera tests)
  /// </summary>
  ChiSquared = 12,

  /// <summary>
  /// The Johansen trace test of the cointegration rank
  /// </summary>
  TraceTest = 13,

  /// <summary>
  /// The Johansen maximum eigenvalue test of the cointegration rank
  /// </summary>
  MaximumEigenvalueTest = 14,

  /// <summary>
  /// Both the trace and the maximum eigenvalue test
  /// </summary>
  TraceAndMaximumEigenvalue = 15,

  /// <summary>
  /// An eigenvalue scaled by the sample size
  /// </summary>
  EigenvalueScaled = 16,

  /// <summary>
  /// The MacKinnon (1996) augmented Dickey-Fuller test
  /// </summary>
  MacKinnonADF = 17,

  /// <summary>
  /// The Phillips z score statistic, as the unit root tables name it
  /// </summary>
  ZScore = 18,

  /// <summary>
  /// The three-parameter model with a constraint
  /// </summary>
  ThreeParameterModelWithConstraint = 19,

  /// <summary>
  /// No test statistic given
  /// </summary>
  NotSpecified = 20
}
