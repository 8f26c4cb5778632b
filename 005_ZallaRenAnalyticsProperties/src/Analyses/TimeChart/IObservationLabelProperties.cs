using ZallaRen.Common.Enums;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Interface for observation label properties
	/// </summary>
	public interface IObservationLabelProperties
	{
		/// <summary>
		/// Gets or sets the balloon anchor color
		/// </summary>
		System.Windows.Media.Color AnchorBackgroundColor { get; set; }

		/// <summary>
		/// Gets or sets the anchor color
		/// </summary>
		System.Windows.Media.Color AnchorColor { get; set; }

		/// <summary>
		/// Gets or sets the anchor line color
		/// </summary>
		System.Windows.Media.Color AnchorLineColor { get; set; }

		/// <summary>
		/// Gets or sets the anchor line end style
		/// </summary>
		LineEndStyle AnchorLineEndStyle { get; set; }

		/// <summary>
		/// Gets or sets the width of balloon anchor line
		/// </summary>
		double AnchorLineWidth { get; set; }

		/// <summary>
		/// Gets or sets the anchor padding
		/// </summary>
		double AnchorPadding { get; set; }

		/// <summary>
		/// Gets or sets the anchor style
		/// </summary>
		AnchorStyle AnchorStyle { get; set; }

		/// <summary>
		/// Gets or sets the anchor width
		/// </summary>
		double AnchorWidth { get; set; }

		/// <summary>
		/// Gets or sets the style of the balloon
		/// </summary>
		BalloonStyle BalloonStyle { get; set; }

		/// <summary>
		/// Gets or sets the distance from anchor
		/// </summary>
		double DistanceFromAnchor { get; set; }
	}
}
