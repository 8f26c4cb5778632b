/*
 * Axis title placement choices; Outside is zero and so the default.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum AxisTitleLocation
    {
        Outside,
        AboveCentered,
        AboveInside
    }
}
