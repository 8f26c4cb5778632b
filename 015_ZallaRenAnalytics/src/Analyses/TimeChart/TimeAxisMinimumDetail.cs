/*
 * Day, Month, Year; Month is one here but two in TimeAxisManualStepUnit.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum TimeAxisMinimumDetail
    {
        Day,
        Month,
        Year
    }
}
