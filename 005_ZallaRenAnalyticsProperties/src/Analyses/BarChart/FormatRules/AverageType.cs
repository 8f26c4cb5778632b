namespace ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules
{
	/// <summary>
	/// Average comparison
	/// </summary>
	public enum AverageType
	{
		/// <summary>
		/// Above average
		/// </summary>
		Above,
		/// <summary>
		/// Below average
		/// </summary>
		Below,
		/// <summary>
		/// Above or equal average
		/// </summary>
		AboveOrEqual,
		/// <summary>
		/// Below or equal average
		/// </summary>
		BelowOrEqual,
		/// <summary>
		/// Above first standard deviation
		/// </summary>
		AboveFirst,
		/// <summary>
		/// Below first standard deviation
		/// </summary>
		BelowFirst,
		/// <summary>
		/// Above second standard deviation
		/// </summary>
		AboveSecond,
		/// <summary>
		/// Below second standard deviation
		/// </summary>
		BelowSecond,
		/// <summary>
		/// Above third standard deviation
		/// </summary>
		AboveThird,
		/// <summary>
		/// Below third standard deviation
		/// </summary>
		BelowThird
	}
}
