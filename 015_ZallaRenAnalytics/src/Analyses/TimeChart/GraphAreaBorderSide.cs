/*
 * Border side sets for the graph area; All is the default zero.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum GraphAreaBorderSide
    {
        All,
        LeftBottomRight,
        VisibleAxis,
        Bottom,
        LeftRight,
        VisibleLeftRight
    }
}
