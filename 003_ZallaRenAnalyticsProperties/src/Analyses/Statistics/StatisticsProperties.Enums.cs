/*
 * Declares statistics calculation and display method choices; unlike the DisplayMethod of the
 * Detrend namespace, this DisplayMethod puts Both at zero, which shifts the numbers of its other
 * members.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Statistics
{
    public enum StatisticsCalculationMethod
    {
        None,

        Mean,

        Median,

        Min,

        Max,

        Trend,

        ExponentialTrend,

        Percentile
    }

    public enum DisplayMethod
    {
        Both,

        RemovedAdditive,

        RemovedMultiplicative
    }
}
