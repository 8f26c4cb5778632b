using ZallaRen.AnalyticsProperties.Analyses;

using ZallaRen.AnalyticsProperties.Variables;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters.TextAlignmentVariableDefinition
{
    /// <summary>
    ///     A class that implements a custom JSON serializer for TextAlignmentVariable.
    /// </summary>
    [JsonSerializable(typeof(TextAlignmentVariable))]
    [JsonSourceGenerationOptions(
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Replace,
        NumberHandling = JsonNumberHandling.Strict,
        PropertyNameCaseInsensitive = true)]
    public partial class TextAlignmentVariableSerializerContext : JsonSerializerContext
    {
    }

    /// <summary>
    ///     A class that implements a custom JSON deserializer for TextAlignmentVariable.
    /// </summary>
    public class TextAlignmentVariableJsonConverter : JsonConverter<TextAlignmentVariable>
    {
        /// <summary>
        /// Read ignores the reader and always returns null, so a TextAlignmentVariable is never
        /// rebuilt from JSON through this converter. Leaving the reader on its start token is
        /// likely to make the serializer report that the converter read too little.
        /// </summary>
        public override TextAlignmentVariable? Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            return null;
        }

        /// <summary>
        /// Write emits nothing at all, not even a null literal, so the writer is likely to end up
        /// in an invalid state where a TextAlignmentVariable is expected.
        /// </summary>
        public override void Write
            (Utf8JsonWriter writer, TextAlignmentVariable value, JsonSerializerOptions options)
        {
        }
    }
}
