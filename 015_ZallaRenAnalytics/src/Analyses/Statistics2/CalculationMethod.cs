/*
 * Shares StatisticsCalculationMethod's numbers for common members, from None at zero to Percentile
 * at seven, and adds Line at eight.
 */
namespace ZallaRen.Analytics.Analyses.Statistics2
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
        Line
    }
}
