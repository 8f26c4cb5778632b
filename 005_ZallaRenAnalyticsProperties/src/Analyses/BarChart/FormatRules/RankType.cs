namespace ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules
{
	/// <summary>
	/// The rank category
	/// </summary>
	public enum RankType
	{
		/// <summary>
		/// Top rank
		/// </summary>
		Top,
		/// <summary>
		/// Bottom rank
		/// </summary>
		Bottom
	}
}
