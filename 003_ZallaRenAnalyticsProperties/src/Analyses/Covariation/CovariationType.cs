/*
 * Declares covariation result choices; None is first and zero, so it is the default value.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Covariation
{
    public enum CovariationType
    {
        None,
        StandardDeviation,
        Correlation,
        Covariance,
        RegressionIntercept,
        RegressionSlope
    }
}
