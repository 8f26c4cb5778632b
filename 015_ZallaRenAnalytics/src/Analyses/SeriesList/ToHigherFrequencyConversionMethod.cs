namespace ZallaRen.Analytics.Analyses.SeriesList
{
	/// <summary>
	/// Provide to higher frequency conversion method enumeration values.
	/// </summary>
	public enum ToHigherFrequencyConversionMethod
    {
        /// <summary>
        /// Automatic.
        /// </summary>
        Auto,

        /// <summary>
        /// Same as last but in another frequency.
        /// </summary>
        Same,

        /// <summary>
        /// Even distribution of the value across all the periods.
        /// </summary>
        Distribute,

        /// <summary>
        /// Percentage change from the last member to higher frequency.
        /// </summary>
        PercentageChange,

        /// <summary>
        /// Linear interpolation.
        /// </summary>
        LinearInterpolation,

        /// <summary>
        /// Pulse.
        /// </summary>
        Pulse,

        /// <summary>
        /// Quadratic interpolation.
        /// </summary>
        QuadraticInterpolation,

        /// <summary>
        /// Cubic interpolation.
        /// </summary>
        CubicInterpolation,

        /// <summary>
        /// Conditional percentage change.
        /// </summary>
        ConditionalPercentageChange
    }
}
