using ZallaRen.Common.Enums;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Interface for templates exposing ornament information
	/// </summary>
	public interface IOrnamentTemplate : ILabelTemplate
	{
		/// <summary>
		/// Gets the arrow style
		/// </summary>
		ArrowStyle ArrowStyle { get; }

		/// <summary>
		/// Gets the arrow head size
		/// </summary>
		int ArrowHeadSize { get; }

		/// <summary>
		/// Gets the horizontal alignment
		/// </summary>
		ContentAlignment HorizontalAlignment { get; }

		/// <summary>
		/// Gets the vertical alignment
		/// </summary>
		ContentAlignment VerticalAlignment { get; }
	}
}
