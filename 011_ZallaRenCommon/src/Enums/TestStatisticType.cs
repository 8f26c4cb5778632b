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
  None = 11
}
