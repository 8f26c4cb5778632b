/*
 * Declares scalar function choices numbered by position, with None at 0, Close at 1 and
 * StandardizeAt at 29. Inserting a member anywhere but at the end shifts the number of every later
 * member, so any integer already stored would then map to a different function.
 */
using ZallaRen.Common;
using ZallaRen.Common.Utilities;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations
{
    public enum ScalarFunction
    {
        None,

        Close,

        High,

        Low,

        Mean,

        Median,

        Open,

        PerformanceYearToDate,

        PerformanceQuarterToDate,

        PerformanceMonthToDate,

        PerformanceWeekToDate,

        PerformanceSpecificDate,

        PerformanceYearBack,

        PerformanceQuartersBack,

        PerformanceMonthsBack,

        PerformanceWeeksBack,

        StandardDeviation,

        ValueAt,

        Last,

        Percentile,

        UpperPercentileMean,

        LowerPercentileMean,

        RateOfChangeSince,

        PercentageProportion,

        LastCommon,

        LastNonForecast,

        NthLastValue,

        TrimPercentileMean,

        Standardize,

        StandardizeAt
    }
}
