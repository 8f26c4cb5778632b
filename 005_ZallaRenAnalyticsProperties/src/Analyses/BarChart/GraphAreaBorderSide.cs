namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
	/// <summary>
	/// Sides of the graph area that show a border
	/// </summary>
	public enum GraphAreaBorderSide
	{
		/// <summary>
		/// All sides
		/// </summary>
		All,
		/// <summary>
		/// Left, bottom and right sides
		/// </summary>
		LeftBottomRight,
		/// <summary>
		/// Left and right sides
		/// </summary>
		LeftRight,
		/// <summary>
		/// Left and right sides except header and footer
		/// </summary>
		LeftRightExceptHeaderAndFooter,
		/// <summary>
		/// Top side
		/// </summary>
		Top,
		/// <summary>
		/// Bottom side
		/// </summary>
		Bottom,
		/// <summary>
		/// Top and bottom sides
		/// </summary>
		TopBottom
	}
}
