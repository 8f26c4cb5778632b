/*
 * Three width modes: Auto, Fill and Custom.
 */
namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public enum WidthMode
    {
        Auto,
        Fill,
        Custom
    }
}
