using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

// Source-generated serializer context: every type listed below gets compile-time metadata, so a
// type read or written through this context but not listed here has no type info and fails at
// runtime. Add an attribute whenever a new variable, settings or template type must round-trip.
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
