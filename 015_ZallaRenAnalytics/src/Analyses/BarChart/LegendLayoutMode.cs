/*
 * Sets how legend entries are arranged; MultipleColumns is the zero value.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    public enum LegendLayoutMode
    {
        MultipleColumns = 0,
        OneColumn = 1,
        Flow = 2
    }
}
