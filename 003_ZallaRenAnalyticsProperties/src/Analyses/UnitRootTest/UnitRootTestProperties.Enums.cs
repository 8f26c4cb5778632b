/*
 * Declares unit root test method, differencing order and additional metric choices; each enum
 * starts with None, its zero default value.
 */
using ZallaRen.Common;
using ZallaRen.Common.Utilities;

namespace ZallaRen.AnalyticsProperties.Analyses.UnitRootTest
{
    public enum UnitRootTestMethod
    {
        None,

        AugmentedDickeyFuller
    }

    public enum DifferentialCalculationMethod
    {
        None,

        FirstOrder,

        SecondOrder
    }

    public enum AdditionalMetric
    {
        None,

        InterceptOnly,

        TrendAndIntercept
    }
}
