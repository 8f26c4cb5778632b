using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Only types listed below get generated metadata, so serializing or loading a type through
    // this context fails at runtime unless it, or the exact declared collection type, is
    // registered here.
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
