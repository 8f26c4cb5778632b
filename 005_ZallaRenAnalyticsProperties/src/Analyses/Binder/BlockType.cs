using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
	/// <summary>
	/// Block type enumerations
	/// </summary>
	public enum BlockType
	{
		/// <summary>
		/// Section containing all other blocks like paragraph, table, list
		/// </summary>
		Section,

		/// <summary>
		/// Text paragraph
		/// </summary>
		Paragraph,

		/// <summary>
		/// List block containing sublists
		/// </summary>
		List,

		/// <summary>
		/// Table block containing 1 or more tables
		/// </summary>
		Table
	}
}
