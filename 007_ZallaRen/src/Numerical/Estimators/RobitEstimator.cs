namespace ZallaRen.Numerical.Estimators;

using System;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Common;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics.Estimators;
using static System.Math;

/// <summary>
/// Robit regression, which essentially tries a mixture of logit and probit link functions, i.e., sigmoid and normal.
/// </summary>
[SuppressMessage("Design", "CA1062:Validate arguments of public methods")]
public class RobitEstimator : LinearEstimatorFunctionality
{
    /// <summary>
    /// Construct a robit estimator from the dependent variable and the regressors.
    /// </summary>
    /// <param name="dependents">The dependent variable.</param>
    /// <param name="independents">The regressors.</param>
    public RobitEstimator(Vector dependents, IMatrix independents)
        : base(dependents, independents)
    { }
}
