/*
 * Legend layout choices; MultipleColumns is zero, the default value.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum LegendLayoutMode
    {
        MultipleColumns,
        OneColumn,
        Flow
    }
}
