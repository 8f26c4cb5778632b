/*
 * Lists ways to convert a series to a lower frequency; Auto is zero, the default value.
 */
namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public enum ToLowerFrequencyConversionMethod
    {
        Auto,
        Last,
        First,
        Flow,
        PercentageChange,
        Highest,
        Lowest,
        Average,
        ConditionalPercentageChange
    }
}
