#pragma warning disable CS0618

using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

/// <summary>
/// System.Text.Json serialization context for ReadOnlyCalculationResult.
/// </summary>
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
