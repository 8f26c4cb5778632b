/*
 * Turns the single regressor vector into a column matrix through StackToColumnMatrix(1, true) and
 * passes it, with the response, to the linear base.
 */
using static ZallaRen.Numerical.Mathematics;

using ZallaRen.Analytics.Econometrics.Estimators;

namespace ZallaRen.Numerical.Estimators
{
    public class LogisticEstimator : LinearEstimatorFunctionality
    {
        public LogisticEstimator(Vector dependent, Vector independent) : base(dependent, independent.StackToColumnMatrix(1, true))
        {
        }
    }
}
