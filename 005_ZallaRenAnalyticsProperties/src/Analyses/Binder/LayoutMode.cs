using System;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
	/// <summary>
	/// Enum defining mode of the markdown
	/// </summary>
	public enum LayoutMode
	{
		/// <summary>
		/// Markdown should be printed in 1:1 ratio layout, which is 1:√2
		/// </summary>
		Square,
		/// <summary>
		/// Markdown should be printed with one column containing all items
		/// </summary>
		SingleColumn,
		/// <summary>
		/// Markdown should by default be printed in two columns
		/// </summary>
		TwoColumns,
		/// <summary>
		/// Markdown should by default be printed in three columns
		/// </summary>
		ThreeColumns,
		/// <summary>
		/// Markdown should by default be printed as bento boxes
		/// </summary>
		Bento
	}
}
