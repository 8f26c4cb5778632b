/*
 * Stores a WPF Color as a lowercase "#aarrggbb" string and reads back any string that WPF's
 * ColorConverter parses, such as a color name or a hex form.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public sealed class ColorJsonConverter : JsonConverter<Color>
    {
        public override Color Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return (Color)ColorConverter.ConvertFromString(reader.GetString());
        }

        public override void Write(Utf8JsonWriter writer, Color value, JsonSerializerOptions options)
        {
            // Packs the four channels into one word, so A=255, R=16, G=32, B=48 is written as
            // "#ff102030".
            uint argb = (uint)(value.A << 24 | value.R << 16 | value.G << 8 | value.B);
            writer.WriteStringValue(FormattableString.Invariant($"#{argb:x8}"));
        }
    }
}
