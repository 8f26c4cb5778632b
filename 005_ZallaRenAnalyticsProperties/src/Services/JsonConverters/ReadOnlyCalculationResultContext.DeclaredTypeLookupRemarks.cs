using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

// Source-generated metadata exists only for the types listed here, so any type written or read
// through this context must be added, or the serializer throws at runtime for missing type info.
// Both List and IEnumerable of SerializableMetaAttributeValue are listed because metadata is
// looked up by the declared type. The TimeChart and BarChart IGraphTemplate and
// GraphAreaBorderSide types share simple names, so each needs its own TypeInfoPropertyName to keep
// the generated properties from colliding. The TimeChart property types are prefixed the same way.
// With Populate, reading fills an object or collection a property already holds instead of
// replacing it, so defaults set in constructors are kept unless the JSON overwrites them. Named
// literals let NaN and the infinities round-trip as the strings "NaN", "Infinity" and "-Infinity".
// Values in the Dictionary<string, object> come back as JsonElement, not as their original types.
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext;
