/*
 * Chart or binder kind a style sheet targets; SeriesChart is zero.
 */
namespace ZallaRen.Analytics.Document
{
    public enum StyleSheetTarget
    {
        SeriesChart = 0,
        ScatterChart = 1,
        BarChart = 2,
        Binder = 3
    }
}
