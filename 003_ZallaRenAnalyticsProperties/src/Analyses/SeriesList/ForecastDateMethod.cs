/*
 * Declares forecast date methods; PointInTime, at zero, is the default value.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    public enum ForecastDateMethod
    {
        PointInTime,

        RelativeYearly,

        RelativeQuarterly,
        
        RelativeMonthly,
        
        RelativeWeekly
    }
}
