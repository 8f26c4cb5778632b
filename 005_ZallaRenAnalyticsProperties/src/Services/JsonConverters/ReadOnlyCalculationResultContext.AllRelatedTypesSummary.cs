using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Source-generator JSON context for all ReadOnlyCalculationResult-related types.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
