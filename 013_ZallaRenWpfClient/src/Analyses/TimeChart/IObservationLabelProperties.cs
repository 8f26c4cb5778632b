/*
 * Settable look of an observation label: the anchor's colors, style, width, padding, line end and
 * line width, the balloon style, and the label's distance from its anchor.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public interface IObservationLabelProperties
    {
        Color AnchorBackgroundColor { get; set; }
        Color AnchorColor { get; set; }
        Color AnchorLineColor { get; set; }
        LineEndStyle AnchorLineEndStyle { get; set; }
        double AnchorLineWidth { get; set; }
        double AnchorPadding { get; set; }
        AnchorStyle AnchorStyle { get; set; }
        double AnchorWidth { get; set; }
        BalloonStyle BalloonStyle { get; set; }
        double DistanceFromAnchor { get; set; }
    }
}
