/*
 * Declares regression difference calculation choices; None is the zero default.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Regression
{
    public enum RegressionDiffCalculationMethod
    {
        None,
        Legacy,
        Aggregated
    }
}
