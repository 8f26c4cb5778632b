using ZallaRen.Numerical.StatisticalTables;

namespace ZallaRen.Numerical;

/// <summary>
/// The test statistic that contains the test criterion and asymptotic distribution
/// according to the Null Hypothesis and compared to the Alternate Hypothesis.
/// </summary>
/// <remarks>
/// Cointegration Rank test designation refactored in the Johansen textbook
/// hence ...LRFormulation and ...TraceFormulation. The one that has the
/// asymptotic normal distribution presented in the textbook is
/// ...TraceFormulation where the beta hat is obtained from the statistical
/// package Eviews before the constant term is concentrated out in the
/// .TraceFormulation, otherwise the Gauss program has the beta hat after
/// the constant term concentrated out.
/// </remarks>
public enum TestStatisticType
{
    /// <summary>
    /// The Box-Pierce Q-statistic.
    /// </summary>
    Qstat = 0,

    /// <summary>
    /// The degrees of freedom adjusted Ljung-Box Q-statistic.
    /// </summary>
    QstatAdjusted,

    /// <summary>
    /// The probability F-statistic value.
    /// </summary>
    Fstat,

    /// <summary>
    /// The Chi-Squared statistic.
    /// </summary>
    Chi2,

    /// <summary>
    /// The residual Skewness test.
    /// </summary>
    Skewness,

    /// <summary>
    /// The residual Kurtosis test.
    /// </summary>
    Kurtosis,

    /// <summary>
    /// The Jarque-Bera test statistic.
    /// </summary>
    JarqueBera,

    /// <summary>
    /// The cointegration rank test statistic as designated in Johansen requiring
    /// Gaussian mean zero distribution (Trace Formulation) 
    /// Requires either ...PreConcentratedConstant or ...PostConcentratedConstant tables.
    /// </summary>
    JohansenCointegrationRankTest,

    /// <summary>
    /// The cointegration rank test statistic as designated in PSS with all variables I(1).
    /// Requires either ...PreConcentratedConstant or ...PostConcentratedConstant tables.
    /// </summary>
    PSSCointegrationRankTest,

    /// <summary>
    /// Phillips unit root Z(tau) test.
    /// </summary>
    Tau,

    /// <summary>
    /// Phillips unit root Z(alpha) test.
    /// </summary>
    Zscore,

    /// <summary>No test specified, evaluate whole testing criteria.</summary>
    None
}
