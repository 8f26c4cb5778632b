using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using TimeChart = ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using PieChart = ZallaRen.AnalyticsProperties.Analyses.PieChart;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Source-generated JSON serializer context for Analysis serialization.
    /// </summary>
    /// <remarks>
    /// This source-generated serializer context enables significant performance improvements over
    /// reflection-based serialization. However, it <strong>must be kept in sync with
    /// <see cref="AnalysisJsonSerializerOptions"/></strong> — if options have a custom converter applied and the
    /// serializer cannot find it in the context, source generation will fail for those types and fall back to reflection.
    /// This introduces a risk that when one changes the other should also change, and there is no compiler support
    /// to enforce that.
    /// </remarks>
    // TYPES //
    // TYPES //
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
