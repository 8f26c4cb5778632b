/*
 * Reads and writes a WPF Size as a single JSON string. It uses SizeConverter with the invariant
 * culture in both directions, so the text does not depend on the current locale.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public sealed class SizeJsonConverter : JsonConverter<Size>
    {
        public override Size Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
            (Size)new SizeConverter().ConvertFromInvariantString(reader.GetString());

        public override void Write(Utf8JsonWriter writer, Size value, JsonSerializerOptions options) =>
            writer.WriteStringValue(new SizeConverter().ConvertToInvariantString(value));
    }
}
