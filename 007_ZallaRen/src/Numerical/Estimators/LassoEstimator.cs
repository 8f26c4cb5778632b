/*
 * Lasso estimator that forwards to the linear base. The two-argument form always adds an
 * intercept, while the three-argument form lets the caller choose.
 */
using System.Collections.Generic;
using ZallaRen.Analytics.Econometrics.Estimators;

namespace ZallaRen.Numerical.Estimators
{
    public class LassoEstimator : LinearEstimatorFunctionality
    {
        public LassoEstimator(Vector dependentVariable, IList<Vector> independentVariables) : base(dependentVariable, independentVariables, true)
        {
        }


        public LassoEstimator(Vector dependentVariable, IList<Vector> independentVariables, bool intercept) : base(dependentVariable, independentVariables, intercept)
        {
        }
    }
}
