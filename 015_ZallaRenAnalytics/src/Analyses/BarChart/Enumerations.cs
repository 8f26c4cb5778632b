namespace ZallaRen.Analytics.Analyses.BarChart
{
	/// <summary>
	/// Bar chart group type.
	/// </summary>
	public enum BarChartGraphGroupType { Text, Bar, StackedBar, Line, Marker, Pie, Bubble, Range }

	/// <summary>
	/// Bar chart column type.
	/// </summary>
	public enum ColumnType { Text, Graph, Symbol }
}
