using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// Method that should be used to convert the series frequency to the display frequency.
    /// </summary>
    public enum ToHigherFrequencyConversionMethod
    {
        /// <summary>
        /// Automatic frequency conversion based on the series type.
        /// </summary>
        Auto,

        /// <summary>
        /// All display data points will have the same value as at the previous observation.
        /// </summary>
        Same,

        /// <summary>
        /// Distributed series values over the new interval. Only method that perserves the flow sum.
        /// </summary>
        Distribute,

        /// <summary>
        /// If the value is a index (normalized to 100 the last observation in the interval) then the value at the end of the period 
        /// devided with the value at the beginning of the period. The result is expressed as a percentage, e.g. a value of 2.5 equals to +2.5% if the value is not an index.
        /// <para>When the conversion is being merged to a higher frequency then the reversed oparation is applied. E.g. the rate of change of the last period is applied to each displayed period.</para>
        /// </summary>
        PercentageChange,

        /// <summary>
        /// Fills each new point from a straight line between the lower-frequency observations.
        /// </summary>
        LinearInterpolation,

        /// <summary>
        /// Places the value at a single point in the interval and leaves the other points empty.
        /// </summary>
        Pulse,

        QuadraticInterpolation,

        CubicInterpolation,

        /// <summary>
        /// Only complete periods are taken into account.
        /// </summary>
        ConditionalPercentageChange,
    }
}
