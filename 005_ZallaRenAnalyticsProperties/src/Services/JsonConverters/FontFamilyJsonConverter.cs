/*
 * Round-trips a WPF FontFamily through its Source string. Write emits Source, and Read passes the
 * JSON string back to the FontFamily constructor, so a comma-separated fallback list comes back as
 * written.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public sealed class FontFamilyJsonConverter : JsonConverter<FontFamily>
    {
        public override FontFamily Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return new FontFamily(reader.GetString());
        }

        public override void Write(Utf8JsonWriter writer, FontFamily value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.Source);
        }
    }
}
