/*
 * Defines five targets, four chart kinds and a binder.
 */
namespace ZallaRen.WpfClient.Documents
{
    public enum StyleSheetTarget
    {
        SeriesChart,
        ScatterChart,
        BarChart,
        Binder,
        PieChart
    }
}
