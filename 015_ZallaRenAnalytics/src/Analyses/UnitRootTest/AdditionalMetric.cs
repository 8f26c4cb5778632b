/*
 * Extra terms: none, intercept only, or trend and intercept; None is zero.
 */
namespace ZallaRen.Analytics.Analyses.UnitRootTest
{
    public enum AdditionalMetric
    {
        None,
        InterceptOnly,
        TrendAndIntercept
    }
}
