namespace ZallaRen.Analytics.Analyses.SeriesList
{
	/// <summary>
	/// Provide frequency conversion method enumeration values.
	/// </summary>
	public enum FrequencyConversionMethod
    {
        /// <summary>
        /// Automatic.
        /// </summary>
        Auto,

        /// <summary>
        /// Last value for each period.
        /// </summary>
        Last,

        /// <summary>
        /// First value for each period.
        /// </summary>
        First,

        /// <summary>
        /// Flow value reflect changes for each period.
        /// </summary>
        Flow,

        /// <summary>
        /// Holds a percentage change for each period.
        /// </summary>
        PercentageChange,

        /// <summary>
        /// Highest value for each period.
        /// </summary>
        Highest,

        /// <summary>
        /// Lowest value for each period.
        /// </summary>
        Lowest,
        
        /// <summary>
        /// Average over period.
        /// </summary>
        Average,

        /// <summary>
        /// Conditional percentage change.
        /// </summary>
        ConditionalPercentageChange
    }
}
