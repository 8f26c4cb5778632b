/*
 * Declares an instrumental-variable estimator that only forwards its three construction forms
 * (another estimator, a response with a ready design matrix, or a response with regressor vectors
 * and an intercept flag) to LinearEstimatorFunctionality.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics.Estimators;
// ReSharper disable ArrangeMethodOrOperatorBody

namespace ZallaRen.Numerical.Estimators
{
    public class InstrumentalVariableEstimator : LinearEstimatorFunctionality
    {
        public InstrumentalVariableEstimator(LinearEstimatorFunctionality estimator) : base(estimator) { }
        public InstrumentalVariableEstimator(Vector dependentVariables, IMatrix designMatrix) : base(dependentVariables, designMatrix) { }
        public InstrumentalVariableEstimator(Vector dependentVariables, IList<Vector> independentVariables, Boolean intercept) : base(dependentVariables, independentVariables, intercept) { }
    }
}
