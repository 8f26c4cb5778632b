/*
 * Declares forecast value methods; AbsoluteValue, at zero, is the default.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    public enum ForecastValueMethod
    {
        AbsoluteValue,

        AbsoluteChange,

        RelativeChange
    }
}
