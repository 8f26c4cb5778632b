using ZallaRen.AnalyticsProperties.Analyses;

using ZallaRen.AnalyticsProperties.Variables;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters.SizeAlignmentVariableDefinition
{
    /// <summary>
    ///     A class that implements a custom JSON serializer for SizeAlignmentVariable.
    /// </summary>
    [JsonSerializable(typeof(SizeAlignmentVariable))]
    [JsonSourceGenerationOptions(
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Replace,
        NumberHandling = JsonNumberHandling.Strict,
        PropertyNameCaseInsensitive = true)]
    public partial class SizeAlignmentVariableSerializerContext : JsonSerializerContext
    {
    }
}
