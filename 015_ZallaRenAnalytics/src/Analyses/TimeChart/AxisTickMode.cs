/*
 * Tick placement choices for an axis; None, at zero, is the default.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum AxisTickMode
    {
        None,
        Inside,
        Outside,
        Cross
    }
}
