using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
