using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;
using BarChartPresentationSettings = ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartPresentationSettings;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;


// TimeChart

// PieChart

// BarChart
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
