namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
	/// <summary>Column separator for bar graph as list bounds</summary>
	public enum ColumnSeparatorMode
	{
		/// <summary>
		/// Show separator for all columns
		/// </summary>
		All,
		/// <summary>
		/// Show only on content columns
		/// </summary>
		Content,
		/// <summary>
		/// Show only on HeaderAndFooter columns
		/// </summary>
		HeaderAndFooter,
	}
}
