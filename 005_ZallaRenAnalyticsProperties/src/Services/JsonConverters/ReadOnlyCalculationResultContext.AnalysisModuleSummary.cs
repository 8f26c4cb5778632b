using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// The main json solution for a Analysis module:
    /// registers all supplied type for serialisation and deserialisation for the Analysis
    /// </summary>

    // TimeChart
    // PieChart
    // BarChart
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
