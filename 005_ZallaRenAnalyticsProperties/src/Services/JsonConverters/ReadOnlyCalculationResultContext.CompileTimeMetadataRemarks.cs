using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesJsonConverter;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesCalendarJsonConverter;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter;
using System.Windows;
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Compile-time System.Text.Json metadata for every type listed below and the types reachable
    // from them; the class must stay partial so the generator can supply its other half.
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
