using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Source-generated System.Text.Json context: only the types listed here, and the types
    // reachable from their properties, get serialization metadata built at compile time. A type
    // that is saved or loaded but not reachable from this list has no metadata in this context, so
    // a new persisted type needs its own attribute.
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext { }
}
