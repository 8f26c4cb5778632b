namespace ZallaRen.Numerical.Estimators;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Analytics.Econometrics;

/// <summary>
/// Quantile regression class, measuring its fit by the L1 loss of the residuals.
/// </summary>
public class QuantileRegression : LinearEstimatorFunctionality
{
    /// <summary>
    /// The main constructor with all elements.
    /// </summary>
    /// <param name="dependentVariable">The regressand.</param>
    /// <param name="designMatrix">The regressors (including any intercept).</param>
    public QuantileRegression(Vector dependentVariable, LaggedMatrix designMatrix)
        : base(dependentVariable, designMatrix)
    { }

    /// <summary>
    /// The L1 loss
    /// </summary>
    public double MeanAbsoluteError { get; private set; }

    /// <summary>
    /// Computes the L1 loss.
    /// </summary>
    public void ComputeMeanAbsoluteError()
    {
        // The sum is taken, not divided by the number of residuals, so despite the property name
        // this is the total absolute error and grows with the sample size.
        MeanAbsoluteError = this.Residuals.Sum(x => Math.Abs(x));
    }
}
