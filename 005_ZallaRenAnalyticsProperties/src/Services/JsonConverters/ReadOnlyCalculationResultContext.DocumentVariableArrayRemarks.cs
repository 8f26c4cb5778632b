using System.Collections.Generic;
using System.Text.Encodings.Web;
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
using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

// The source generator emits metadata only for the types listed here, so a type reached through
// this context must be added here. Metadata is keyed by exact declared type, which is why both the
// List and IEnumerable forms of SerializableMetaAttributeValue, and the DocumentVariable array,
// get their own entries. TypeInfoPropertyName gives the generated properties distinct names; the
// two IGraphTemplate and two GraphAreaBorderSide types share simple names across namespaces and
// would otherwise collide. With Populate, properties that already hold an object are filled in
// place rather than replaced, so deserialization writes into existing instances.
// AllowNamedFloatingPointLiterals writes NaN and the infinities as the strings "NaN", "Infinity"
// and "-Infinity" and reads them back; without it, writing such a value throws. Values in the
// Dictionary<string, object> come back as JsonElement, not as their original types.
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
