/*
 * Reads and writes a WPF Thickness as a single JSON string. Read parses the text with
 * ThicknessConverter under the invariant culture, while Write uses the value's own ToString.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public sealed class ThicknessJsonConverter : JsonConverter<Thickness>
    {
        public override Thickness Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
            (Thickness)new ThicknessConverter().ConvertFromInvariantString(reader.GetString());

        public override void Write(Utf8JsonWriter writer, Thickness value, JsonSerializerOptions options) =>
            writer.WriteStringValue(value.ToString());
    }
}
