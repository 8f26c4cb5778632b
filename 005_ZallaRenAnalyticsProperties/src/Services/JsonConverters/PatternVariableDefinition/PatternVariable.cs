using ZallaRen.AnalyticsProperties.Analyses;

using ZallaRen.AnalyticsProperties.Variables;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters.PatternVariableDefinition
{
    /// <summary>
    ///     A class that implements a custom JSON serializer for PatternVariable.
    /// </summary>
    [JsonSerializable(typeof(PatternVariable))]
    [JsonSourceGenerationOptions(
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Replace,
        NumberHandling = JsonNumberHandling.Strict,
        PropertyNameCaseInsensitive = true)]
    public partial class PatternVariableSerializerContext : JsonSerializerContext
    {
    }

    /// <summary>
    ///     A class that implements a custom JSON deserializer for PatternVariable.
    /// </summary>
    public class PatternVariableJsonConverter : JsonConverter<PatternVariable>
    {
        /// <summary>
        /// Read ignores the reader and always returns null, so wherever this converter is used a
        /// PatternVariable is read as null. Because the reader is not advanced, the serializer is
        /// likely to reject the result as a converter that did not consume its value.
        /// </summary>
        public override PatternVariable? Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            return null;
        }

        /// <summary>
        /// Write writes nothing, so it leaves no JSON value where a PatternVariable is expected,
        /// and the writer is likely to fail or produce invalid output.
        /// </summary>
        public override void Write
            (Utf8JsonWriter writer, PatternVariable value, JsonSerializerOptions options)
        {
        }
    }
}
