/*
 * Statistic choices numbered from zero upward in order; None is the default.
 */
namespace ZallaRen.Analytics.Analyses.Statistics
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
}
