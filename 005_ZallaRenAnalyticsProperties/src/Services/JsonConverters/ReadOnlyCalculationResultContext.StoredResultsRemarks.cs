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

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Source-generated serializer context for stored calculation results and chart presentation
    // settings. Only the types listed below, and the types reachable from their members, get
    // generated metadata. Serializing any other type through this context fails at run time
    // instead of falling back to reflection, so a new settings or variable type has to be added
    // here.
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
