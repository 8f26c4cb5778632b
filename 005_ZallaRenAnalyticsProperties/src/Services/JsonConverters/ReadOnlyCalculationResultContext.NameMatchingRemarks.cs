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
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesJsonConverter;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesCalendarJsonConverter;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

// Source-generated metadata for every type saved or loaded with this context: a type missing from
// this list has no metadata here, so the serializer cannot use the context for it, and each new
// type must be added. Populate makes reading fill an object's existing property values in place
// rather than replacing them, so values the JSON leaves out keep their current contents, and items
// read into an existing collection are appended to what it already holds. Named literals let NaN
// and Infinity values of float and double be written and read as the JSON strings "NaN",
// "Infinity" and "-Infinity". Name matching ignores case only when reading; writing keeps the
// declared property names. Values read into Dictionary<string, object> come back as JsonElement,
// not as numbers or strings. IGraphTemplate and GraphAreaBorderSide have the same simple name in
// the TimeChart and BarChart namespaces, so they need distinct TypeInfoPropertyName values for the
// generated properties of this context.
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
