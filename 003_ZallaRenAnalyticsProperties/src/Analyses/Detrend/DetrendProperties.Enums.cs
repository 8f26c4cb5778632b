using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Detrend
{
    /// <summary>
    /// Level or trend taken out of a series when it is detrended.
    /// </summary>
    public enum DetrendCalculationMethod
    {
        None,

        /// <summary>
        /// Computes the mean value of series.
        /// </summary>
        Mean,

        /// <summary>
        /// Computes the middle value of series. 
        /// </summary>
        Median,

        /// <summary>
        /// Computes the minimum value of series.
        /// </summary>
        Min,

        /// <summary>
        /// Computes the maximum value of series.
        /// </summary>
        Max,

        /// <summary>
        /// Computes a linear trend from points from first to with last and applies the trend to interpolate missing values.
        /// </summary>
        Trend,

        /// <summary>
        /// Computes a exponential trend from points from first to with last and applies the trend to interpolate missing values.
        /// </summary>
        ExponentialTrend
    }

    /// <summary>
    /// Whether the trend is taken out by subtraction (additive) or by division (multiplicative).
    /// </summary>
    public enum DisplayMethod
    {
        RemovedAdditive,

        RemovedMultiplicative
    }
}
