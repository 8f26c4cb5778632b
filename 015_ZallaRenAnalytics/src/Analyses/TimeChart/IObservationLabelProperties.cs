using System.Windows.Media;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    /// <summary>
    /// Styling of an observation label: its anchor, connector line and balloon.
    /// </summary>
    public interface IObservationLabelProperties
    {
        Color AnchorBackgroundColor { get; set; }
        Color AnchorColor { get; set; }

        /// <summary>
        /// Gets or sets the line color.
        /// </summary>
        /// <value>
        /// The line color.
        /// </value>
        Color AnchorLineColor { get; set; }

        LineEndStyle AnchorLineEndStyle { get; set; }

        /// <summary>
        /// Gets or sets the width of the line.
        /// </summary>
        /// <value>
        /// The width of the line.
        /// </value>
        double AnchorLineWidth { get; set; }

        /// <summary>
        /// Gets or sets the padding.
        /// </summary>
        /// <value>
        /// The padding.
        /// </value>
        double AnchorPadding { get; set; }
        /// <summary>
        /// Anchor shape, used together with AnchorWidth and AnchorPadding.
        /// </summary>
        AnchorStyle AnchorStyle { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        double AnchorWidth { get; set; }
        /// <summary>
        /// Shape of the label balloon, which sits DistanceFromAnchor from the anchor.
        /// </summary>
        BalloonStyle BalloonStyle { get; set; }

        /// <summary>
        /// Gets or sets the distance from anchor.
        /// </summary>
        /// <value>
        /// The distance from anchor.
        /// </value>
        double DistanceFromAnchor { get; set; }
    }
}
