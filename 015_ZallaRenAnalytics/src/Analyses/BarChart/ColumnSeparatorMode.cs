/*
 * Selects which parts of a chart get column separators; All is zero.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    public enum ColumnSeparatorMode
    {
        All = 0,
        Content = 1,
        HeaderAndFooter = 2
    }
}
