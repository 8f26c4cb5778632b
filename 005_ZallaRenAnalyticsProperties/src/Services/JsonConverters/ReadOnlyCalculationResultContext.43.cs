namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using static SeriesCalendarJsonConverter;
using static SeriesJsonConverter;
using static ValueLabelsJsonConverter;

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext {
}
