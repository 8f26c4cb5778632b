/*
 * Declares cross-variance method choices; None, at zero, is the default.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.CrossVariance
{
    public enum CrossVarianceMethod
    {
        None,

        Covariance,

        Correlation,

        RegressionSlope
    }
}
