/*
 * Sets the side the legend is placed on; Top is the zero value.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    public enum LegendLocation
    {
        Top = 0,
        Left = 1,
        Right = 2,
        Bottom = 3
    }
}
