using ZallaRen.AnalyticsProperties.Analyses;


using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters.LineWidthVariableDefinition
{
    /// <summary>
    ///     The LineWidthVariable serializer context.
    /// </summary>
    [JsonSerializable(typeof(LineWidthVariable))]
    [JsonSourceGenerationOptions(
        NumberHandling = JsonNumberHandling.Strict,
        PropertyNameCaseInsensitive = true,
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Replace)]
    public partial class LineWidthVariableSerializerContext : JsonSerializerContext
    {
    }
}
