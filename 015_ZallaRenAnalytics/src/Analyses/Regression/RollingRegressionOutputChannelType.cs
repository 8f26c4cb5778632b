namespace ZallaRen.Analytics.Analyses.Regression;

/// <summary>
/// Specifies what kind of output to produce.
/// </summary>
public enum RollingRegressionOutputChannelType
{
    /// <summary>
    /// Regression coefficients.
    /// </summary>
    Coefficient,

    /// <summary>
    /// P values of regression coefficients.
    /// </summary>
    PValue,

    /// <summary>
    /// T values of regression coefficients.
    /// </summary>
    TValue,
}
