/*
 * Declares calculation method choices; the first eight members match StatisticsCalculationMethod
 * in name and position, and Line, Standardize and PercentRank follow them.
 */
using ZallaRen.Common;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.Statistics2
{
    public enum CalculationMethod
    {
        None,

        Mean,

        Median,

        Min,

        Max,

        Trend,

        ExponentialTrend,

        Percentile,

        Line,

        Standardize,

        PercentRank,
    }
}
