/*
 * Declares time chart content alignment and graph area border side choices; the first member of
 * each, LeftTop and All, is the default.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public enum ContentAlignment
    {
        LeftTop,
        
        CenterMiddle,
        
        RightBottom
    }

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
