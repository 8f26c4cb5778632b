/*
 * Scale synchronization modes; None, at zero, is the default.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum SyncScaleMode
    {
        None,
        Grid,
        Values
    }
}
