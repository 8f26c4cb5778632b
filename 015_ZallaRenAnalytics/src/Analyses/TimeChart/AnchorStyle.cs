/*
 * Anchor shape choices; None is zero and therefore the default value.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum AnchorStyle
    {
        None,
        Circle,
        Ellipse,
        Rectangle
    }
}
