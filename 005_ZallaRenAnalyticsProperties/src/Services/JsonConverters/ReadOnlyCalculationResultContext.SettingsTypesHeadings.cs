using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Source-generated System.Text.Json context. Only the types listed here, plus the types they
    // reach through their properties, get metadata; reading or writing any other type through this
    // context fails at run time, so each new saved type must be added here.

    // Translation infrastructure

    // TimeChart settings types

    // PieChart slice types (interface templates)

    // BarChart settings types
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
