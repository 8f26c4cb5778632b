/*
 * Step units ordered by size from Day at zero up to Year at four.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum TimeAxisManualStepUnit
    {
        Day,
        Week,
        Month,
        Quarter,
        Year
    }
}
