/*
 * Default, or forced Show or Hide, for axis value labels.
 */
namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public enum AxisValueLabelState
    {
        Default,
        Show,
        Hide
    }
}
