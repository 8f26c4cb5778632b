using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// JSON serialization context for the complete ReadOnlyCalculationResult graph,
    /// including nested types and template types declared as polymorphic.
    /// </summary>
    // Chart settings
    // Variables
    // Series and calendar
    // Channel settings
    // Common
    // Time chart polymorphic template types
    // Pie chart polymorphic template types
    // Bar chart polymorphic template types
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
