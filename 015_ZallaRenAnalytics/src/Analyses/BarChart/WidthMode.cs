/*
 * Width sizing: Auto (zero), Fill, or Custom.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    public enum WidthMode
    {
        Auto = 0,
        Fill = 1,
        Custom = 2
    }
}
