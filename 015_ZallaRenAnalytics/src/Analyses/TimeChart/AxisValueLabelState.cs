/*
 * Tri-state axis value label setting with implicit values Default 0, Show 1, Hide 2.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum AxisValueLabelState
    {
        Default,
        Show,
        Hide
    }
}
