/*
 * Declares an empty public class with no members or behaviour.
 */
using ZallaRen.Numerical.Matrices;

namespace ZallaRen.Numerical.Estimators
{
    public class ProbabilityUnitEstimator
    {
    }
}
