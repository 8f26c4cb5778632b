using System.Collections.Generic;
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

// ReSharper disable once CheckNamespace
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Source-generated serializer context: only the types listed below get generated metadata, so
    // serializing or deserializing an unlisted type through this context fails at run time instead
    // of falling back to reflection. Add a type here when a new variable, setting or template has
    // to round-trip.
     // TimeChart
     // BarChart
     // SeriesTable



    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
