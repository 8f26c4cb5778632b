/*
 * Identifies series processor operations by explicit codes, from currency conversion (0) to
 * applying a data range (5).
 */
namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public enum ProcessorOperationType
    {
        CurrencyConversion = 0,
        FrequencyConversion = 1,
        MissingValueConversion = 2,
        ForecastConversion = 3,
        ForecastCutoffConversion = 4,
        ApplyDataRange = 5
    }
}
