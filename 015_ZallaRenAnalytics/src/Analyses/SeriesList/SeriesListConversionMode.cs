namespace ZallaRen.Analytics.Analyses.SeriesList
{
	/// <summary>
	/// Provide series list conversion method enumeration values.
	/// </summary>
	public enum SeriesListConversionMode
    {
        /// <summary>
        /// Series lists containing all series.
        /// </summary>
        AllSeries,

        /// <summary>
        /// Series lists containing one series each.
        /// </summary>
        PerSeries
    }
}
