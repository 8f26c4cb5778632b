/*
 * Axis placement choices; None is zero, while Default is its own member at four.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum AxisLocation
    {
        None,
        Header,
        Footer,
        Both,
        Default
    }
}
