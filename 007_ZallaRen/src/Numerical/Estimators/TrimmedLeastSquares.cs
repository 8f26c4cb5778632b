namespace ZallaRen.Numerical.Estimators;

using System;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics.Estimators;

/// <summary>
/// Trimmed LS regression
/// </summary>
public class TrimmedLeastSquares : LinearEstimatorFunctionality
{
    /// <summary>
    /// Create a TLS regression class.
    /// </summary>
    /// <param name="dependentVariables">The dependent variable.</param>
    /// <param name="designMatrix">The design matrix of independents.</param>
    /// <param name="breakdown">The breakdown point, greater than zero and at most one.</param>
    public TrimmedLeastSquares(Vector dependentVariables, IMatrix designMatrix, double breakdown)
        : base(dependentVariables, designMatrix)
    {
        // Accepts the range (0, 1]; 1 is allowed and 0 or any negative value is rejected.
        if (breakdown > 1 || breakdown <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(breakdown), "The breakdown must not be zero not greater than one");
        }

        // Assigned only after validation, so an instance never holds an out-of-range breakdown.
        Breakdown = breakdown;
    }


    /// <summary>
    /// The breakdown parameter.
    /// </summary>
    public double Breakdown { get; }
}
