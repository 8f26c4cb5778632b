/*
 * Three alignments along a diagonal; LeftTop is the default zero.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum ContentAlignment
    {
        LeftTop,
        CenterMiddle,
        RightBottom
    }
}
