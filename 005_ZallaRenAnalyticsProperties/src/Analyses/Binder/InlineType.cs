using System;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
	/// <summary>
	/// Inline element types  
	/// </summary>
	public enum InlineType
	{
		/// <summary>
		/// Run
		/// </summary>
		Run,
		/// <summary>
		/// Span
		/// </summary>
		Span,
		/// <summary>
		/// LineBreak
		/// </summary>
		LineBreak
	}
}
