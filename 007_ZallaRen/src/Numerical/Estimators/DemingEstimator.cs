using System;
using System.Collections.Generic;
using ZallaRen.Analytics.Econometrics.Estimators;

using static ZallaRen.Numerical.Mathematics;

namespace ZallaRen.Numerical.Estimators
{
    /// <summary>
    /// Variation on the least squares technique that gives an estimator guaranteed to find the diagonal line of best
    /// fit, i.e. the second order condition corresponds to a diagonal ridge line, rather than a horizontal one as in
    /// ordinary least squares. To setthings right, there exists a relative variation on total least squares, which is
    /// what this is. Delta=1 corresponds to ordinary least squares and delta=0 corresponds to the diagonally constrained
    /// estimator, i.e. it returns the k&#8712;SU{1} such that <c>y=k*X</c>.
    /// </summary>
    public class DemingEstimator : LinearEstimatorFunctionality
    {
        public DemingEstimator(Vector dependentVariable, IList<Vector> independentVariables, Boolean useIntercept, Double delta) : base(dependentVariable, independentVariables, useIntercept)
        {
            // Delta outside [0,1] is rejected. Both endpoints are allowed.
            if (delta > 1 || delta < 0)
            {
                throw new ArgumentException("Delta must be between 0 and 1, but was " + delta, nameof(delta));
            }
            Delta = delta;
        }

        public Double Delta { get; }
    }
}
