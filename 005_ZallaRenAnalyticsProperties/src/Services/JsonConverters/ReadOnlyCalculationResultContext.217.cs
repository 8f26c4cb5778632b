using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using AC = ZallaRen.AnalyticsProperties.Analyses.Balloon.Committee;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartPresentationSettings;
using PieChart = ZallaRen.AnalyticsProperties.Analyses.PieChart.PieChartPresentationSettings;
using SeriesTable = ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SeriesTableFormattingInstruction;
using TimeChart = ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartPresentationSettings;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // These options apply to every type listed below. Reading matches JSON property names without
    // regard to case, while writing keeps the declared names.
    // Analyses
    // Variables
    // Documents
    // Internal Channels
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
