namespace ZallaRen.Analytics.Analyses.Regression;

/// <summary>
/// Represents the result of a calculation
/// </summary>
/// <remarks>
/// Constructor for the <see cref="RegressionCalculationResult"/> class indicating a cancel action.
/// </remarks>
/// <param name="WasCanceled">
/// A value indicating whether the user canceled the calculation during the calculation.
/// </param>
public sealed record RegressionCalculationResult(bool WasCanceled, CoefficientResult? Coefficient = null)
{
    /// <summary>
    /// Constructor for the <see cref="RegressionCalculationResult"/> class with coefficient results.
    /// </summary>
    /// <param name="coefficient">
    /// The coefficient result.
    /// </param>
    public RegressionCalculationResult(CoefficientResult coefficient)
        : this(false, coefficient)
    {
    }
}
