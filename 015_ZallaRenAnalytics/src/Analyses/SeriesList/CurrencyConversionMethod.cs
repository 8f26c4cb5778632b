namespace ZallaRen.Analytics.Analyses.SeriesList
{
	/// <summary>
	/// Provide currency conversion method enumeration values.
	/// </summary>
	public enum CurrencyConversionMethod
    {
        /// <summary>
        /// Automatic.
        /// </summary>
        Auto,

        /// <summary>
        /// Legacy.
        /// </summary>
        Legacy,

        /// <summary>
        /// First value for each period.
        /// </summary>
        First,

        /// <summary>
        /// First 5 day median.
        /// </summary>
        First5DayMedian,

        /// <summary>
        /// Last value for each period.
        /// </summary>
        Last,

        /// <summary>
        /// Last 5 day median value for there period.
        /// </summary>
        Last5DayMedian,

        /// <summary>
        /// Average over period.
        /// </summary>
        Average,

        /// <summary>
        /// None.
        /// </summary>
        None
    }
}
