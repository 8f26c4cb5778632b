using System;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
	/// <summary>
	/// Enum defining the text decoration mode
	/// </summary>
	public enum TextDecoration
	{
		/// <summary>
		/// No text decoration
		/// </summary>
		None,
		/// <summary>
		/// Underlined text
		/// </summary>
		Underline,
		/// <summary>
		/// Strikethrough text
		/// </summary>
		Strikethrough,
		/// <summary>
		/// Text displayed on the baseline
		/// </summary>
		Baseline,
		/// <summary>
		/// Text displayed overline
		/// </summary>
		OverLine
	}
}
