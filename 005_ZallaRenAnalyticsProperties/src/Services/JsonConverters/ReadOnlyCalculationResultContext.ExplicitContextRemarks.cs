using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

// Generation of an explicit serialization context. This means the Json serializer will
// not use reflection, but employ its source generator instead.
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
