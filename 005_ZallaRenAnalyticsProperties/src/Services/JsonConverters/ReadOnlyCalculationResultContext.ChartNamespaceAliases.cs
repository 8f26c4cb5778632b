using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using PieChart = ZallaRen.AnalyticsProperties.Analyses.PieChart;
using TimeChart = ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;
using SeriesTable = ZallaRen.AnalyticsProperties.Analyses.SeriesTable;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// JSON serializer context for serializing ReadOnlyCalculationResult and related types.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext { }
}
