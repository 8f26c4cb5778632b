using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Source-generated JSON serialization context for calculation results, analysis presentation settings
    /// and the variable types reachable from them.
    /// </summary>
    // -- Variable types

    // -- Graph-layout template types
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
