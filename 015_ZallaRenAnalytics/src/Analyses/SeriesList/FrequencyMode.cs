namespace ZallaRen.Analytics.Analyses.SeriesList
{
	/// <summary>
	/// Provide frequency mode enumeration values.
	/// </summary>
	public enum FrequencyMode
    {
        /// <summary>
        /// Highest frequency of all the series.
        /// </summary>
        Highest,

        /// <summary>
        /// Lowest frequency of all the series.
        /// </summary>
        Lowest,

        /// <summary>
        /// Custom frequency set by user.
        /// </summary>
        Custom
    }
}
