/*
 * Holds one cached X-13 run as an immutable record: the settings text, the main output series and
 * its error, the three component series with their errors, and the report data.
 */
using ZallaRen.Analytics.Analyses.AnalysisCache;


// ReSharper disable once CheckNamespace
namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    public sealed record X13CachedResult(
        string Properties,
        CachedSeries OutputSeries,
        string OutputError,
        CachedSeries TrendSeries,
        CachedSeries SeasonalComponentTrendSeries,
        CachedSeries IrregularComponentTrendSeries,
        string TrendError,
        string SeasonalComponentTrendError,
        string IrregularComponentTrendError,
        X13ReportCacheData Report 
    )
    {

    }
}
