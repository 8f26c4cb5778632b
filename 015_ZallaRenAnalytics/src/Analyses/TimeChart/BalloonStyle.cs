/*
 * Two balloon shapes; Balloon is zero and so the default value.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum BalloonStyle
    {
        Balloon,
        Speech
    }
}
