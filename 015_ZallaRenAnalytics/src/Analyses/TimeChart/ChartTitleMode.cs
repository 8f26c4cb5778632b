/*
 * Chart title source: Automatic (zero), Hidden, or Custom.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum ChartTitleMode
    {
        Automatic = 0,
        Hidden = 1,
        Custom = 2
    }
}
