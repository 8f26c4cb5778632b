using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.Common.Translations;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Explicit types for property references
    // Custom converter generic types
    // Explicit graph template types to ensure serializer can resolve declared property types
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
