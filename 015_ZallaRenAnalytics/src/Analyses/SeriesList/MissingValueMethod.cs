namespace ZallaRen.Analytics.Analyses.SeriesList
{
	/// <summary>
	/// Provide missing value method enumeration values.
	/// </summary>
	public enum MissingValueMethod
    {
        /// <summary>
        /// None.
        /// </summary>
        None,

        /// <summary>
        /// Automatic.
        /// </summary>
        Auto,

        /// <summary>
        /// Repeat previous value.
        /// </summary>
        PreviousValue,

        /// <summary>
        /// Zero value.
        /// </summary>
        ZeroValue,

        /// <summary>
        /// Linear Interpolation.
        /// </summary>
        LinearInterpolation,

        /// <summary>
        /// Next Entry.
        /// </summary>
        NextValue
    }
}
