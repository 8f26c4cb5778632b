using ZallaRen.Common.Enums;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Interface for templates exposing information about the range observation label
	/// </summary>
	public interface IRangeObservationLabelTemplate : ILabelTemplate
	{
		/// <summary>
		/// Gets the anchor style
		/// </summary>
		AnchorStyle AnchorStyle { get; }

		/// <summary>
		/// Gets the anchor padding
		/// </summary>
		double AnchorPadding { get; }

		/// <summary>
		/// Gets the anchor width
		/// </summary>
		double AnchorWidth { get; }

		/// <summary>
		/// Gets the anchor color
		/// </summary>
		System.Windows.Media.Color AnchorColor { get; }

		/// <summary>
		/// Gets the balloon style
		/// </summary>
		BalloonStyle BalloonStyle { get; }

		/// <summary>
		/// Gets the anchor line width
		/// </summary>
		double AnchorLineWidth { get; }

		/// <summary>
		/// Gets the anchor line color
		/// </summary>
		System.Windows.Media.Color AnchorLineColor { get; }

		/// <summary>
		/// Gets the anchor background
		/// </summary>
		System.Windows.Media.Color AnchorBackgroundColor { get; }

		/// <summary>
		/// Gets the distance from anchor
		/// </summary>
		double DistanceFromAnchor { get; }

		/// <summary>
		/// Gets anchor line end style
		/// </summary>
		LineEndStyle AnchorLineEndStyle { get; }

		/// <summary>
		/// Gets the horizontal content aligment
		/// </summary>
		ContentAlignment HorizontalAlignment { get; }

		/// <summary>
		/// Gets the vertical content aligment
		/// </summary>
		ContentAlignment VerticalAlignment { get; }
	}
}
