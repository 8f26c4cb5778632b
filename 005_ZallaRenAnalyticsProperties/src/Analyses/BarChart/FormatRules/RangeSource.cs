namespace ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules
{
	/// <summary>
	/// Where the range is computed
	/// </summary>
	public enum RangeSource
	{
		/// <summary>
		/// The range is computed from the current series
		/// </summary>
		SeriesSource,
		/// <summary>
		/// The range is computed over all series in the chart
		/// </summary>
		AllSeriesSources
	}
}
