namespace ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules
{
	/// <summary>
	/// Specifies if numbers are value numbers, percentages of range or percentiles within selected period
	/// </summary>
	public enum RangeValueType
	{
		/// <summary>
		/// Value is given as actual number
		/// </summary>
		Values,
		/// <summary>
		/// Value is given as number
		/// </summary>
		Number,
		/// <summary>
		/// Value is given as percentage of range
		/// </summary>
		Percent,
		/// <summary>
		/// Value is given as percentiles
		/// </summary>
		Percentile
	}
}
