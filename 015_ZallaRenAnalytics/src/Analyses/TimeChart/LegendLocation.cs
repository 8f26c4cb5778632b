/*
 * Legend positions, four sides then Floating; Top is the default zero.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum LegendLocation
    {
        Top,
        Left,
        Right,
        Bottom,
        Floating
    }
}
