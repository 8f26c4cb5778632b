/*
 * Graph kinds for a group. NotUsed is 0 and Line is 1; later members count up implicitly, so Range
 * is 13, and inserting a member renumbers every member after it.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum GraphGroupType
    {
        NotUsed = 0,
        Line = 1,
        Bar,
        StackedBar,
        Area,
        StackedArea,
        Fill,
        Stripe,
        OpenHighLowClose,
        Candlestick,
        ScatterLine,
        ScatterBubble,
        Bubble,
        Range
    }
}
