namespace ZallaRen.Analytics.Analyses.Detrend
{
	/// <summary>
	/// Provide detrend calculation method enumeration values.
	/// </summary>
	public enum DetrendCalculationMethod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Arithmetic average
        /// </summary>
        Mean,

        /// <summary>
        /// Median value
        /// </summary>
        Median,

        /// <summary>
        /// Minumum value
        /// </summary>
        Min,

        /// <summary>
        /// Maxmimum value
        /// </summary>
        Max,

        /// <summary>
        /// Linear trend
        /// </summary>
        Trend,

        /// <summary>
        /// Exponential trend
        /// </summary>
        ExponentialTrend
    }

	/// <summary>
	/// Provide detrend display method enumeration values.
	/// </summary>
	public enum DisplayMethod
    {
        /// <summary>
        /// Removed additive (minus)
        /// </summary>
        RemovedAdditive,

        /// <summary>
        /// Removed multiplicative (divided)
        /// </summary>
        RemovedMultiplicative
    }
}
