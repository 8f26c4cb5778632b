/*
 * Declares a least-median-of-squares estimator that only forwards its three construction forms
 * (another estimator, a response with a design matrix, or regressor vectors with an intercept
 * flag) to the linear base.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics.Estimators;
// ReSharper disable ArrangeMethodOrOperatorBody

namespace ZallaRen.Numerical.Estimators
{
    public class LeastMedianOfSquaresEstimator : LinearEstimatorFunctionality
    {
        public LeastMedianOfSquaresEstimator(LinearEstimatorFunctionality estimator) : base(estimator) { }
        public LeastMedianOfSquaresEstimator(Vector dependentVariables, IMatrix designMatrix) : base(dependentVariables, designMatrix) { }
        public LeastMedianOfSquaresEstimator(Vector dependentVariables, IList<Vector> independentVariables, Boolean intercept) : base(dependentVariables, independentVariables, intercept) { }
    }
}
