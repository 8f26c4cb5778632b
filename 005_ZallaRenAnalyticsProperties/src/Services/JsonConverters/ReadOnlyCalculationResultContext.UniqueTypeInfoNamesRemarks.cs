namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using ZallaRen.Common;
    using ZallaRen.Common.Translations;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Variables;
    using System.Collections.Generic;
    using System.Text.Json.Serialization;
    using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using PieChart = ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using SeriesTable = ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using TimeChart = ZallaRen.AnalyticsProperties.Analyses.TimeChart;

    /// <summary>
    /// Source generated JSON serialization context for calculation results,
    /// chart presentation settings and document variables.
    /// </summary>
    // Unique type info property names for types sharing a name across namespaces
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
