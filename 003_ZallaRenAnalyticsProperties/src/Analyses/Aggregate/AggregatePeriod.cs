/*
 * Declares aggregate period choices; None, first and zero, is the default.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Aggregate
{
    public enum AggregatePeriod
    {
        None,
        All,
        Period
    }
}
