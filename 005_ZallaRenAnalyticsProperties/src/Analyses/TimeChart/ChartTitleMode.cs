namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Defines how the chart title is shown
	/// </summary>
	public enum ChartTitleMode
	{
		/// <summary>
		/// Title is shown automatically
		/// </summary>
		Automatic,

		/// <summary>
		/// Title is hidden
		/// </summary>
		Hidden,

		/// <summary>
		/// Title is custom
		/// </summary>
		Custom
	}
}
