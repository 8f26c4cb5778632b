/*
 * Sets where ticks sit on an axis. Cross is 3, which equals Inside | Outside.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    public enum AxisTickMode
    {
        None = 0,
        Inside = 1,
        Outside = 2,
        Cross = 3
    }
}
