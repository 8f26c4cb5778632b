using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Interface for templates exposing axis label information
	/// </summary>
	public interface IAxisLabelTemplate : ILabelTemplate
	{
		/// <summary>
		/// Gets the horizontal alignment
		/// </summary>
		HorizontalAlignment HorizontalAlignment { get; }

		/// <summary>
		/// Gets the vertical alignment
		/// </summary>
		VerticalAlignment VerticalAlignment { get; }

		/// <summary>
		/// Gets the text alignment
		/// </summary>
		System.Windows.TextAlignment Alignment { get; }

		/// <summary>
		/// Gets the horizontal orientation
		/// </summary>
		Orientation HorizontalOrientation { get; }
	}
}
