/*
 * Lists the sides of the graph area that get a border. Each value is a single choice, not a
 * combinable flag; All is zero.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    public enum GraphAreaBorderSide
    {
        All = 0,
        LeftBottomRight = 1,
        LeftRight = 2,
        LeftRightExceptHeaderAndFooter = 3,
        Top = 4,
        Bottom = 5,
        TopBottom = 6,
    }
}
