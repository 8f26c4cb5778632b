using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    //JSON properties ==========================================================
    /// JSON serialization options used for serializing analysis settings
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
