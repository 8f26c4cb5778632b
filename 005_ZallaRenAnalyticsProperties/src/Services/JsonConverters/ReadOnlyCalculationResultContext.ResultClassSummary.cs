using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters {
    /// <summary>
    /// A source-generated JSON serializer context for the <see cref="Analyses.ReadOnlyCalculationResult"/> class.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext {
    }
}
