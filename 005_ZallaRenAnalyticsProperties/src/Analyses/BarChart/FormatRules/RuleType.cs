namespace ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules
{
	/// <summary>
	/// The type of rule
	/// </summary>
	public enum RuleType
	{
		/// <summary>
		/// No rule
		/// </summary>
		None,
		/// <summary>
		/// Value range
		/// </summary>
		Range,
		/// <summary>
		/// Value condition
		/// </summary>
		Condition,
		/// <summary>
		/// Value rank
		/// </summary>
		Rank,
		/// <summary>
		/// Value comparison with selected period average
		/// </summary>
		Average
	}
}
