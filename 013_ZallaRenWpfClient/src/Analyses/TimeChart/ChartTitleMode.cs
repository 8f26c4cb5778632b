/*
 * Chart title mode: Automatic, Hidden or Custom.
 */
using ZallaRen.WpfClient.Analyses.TimeChart;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public enum ChartTitleMode
    {
        Automatic,
        Hidden,
        Custom
    }
}
