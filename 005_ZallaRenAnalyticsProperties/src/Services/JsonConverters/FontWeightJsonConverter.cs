/*
 * Writes a WPF FontWeight as its OpenType number and reads either that number or a weight name, so
 * files that hold names still load but are written back as numbers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public sealed class FontWeightJsonConverter : JsonConverter<FontWeight>
    {
        public override FontWeight Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Reads either a string such as "Bold" or the number that Write emits.
            if (reader.TokenType == JsonTokenType.Number)
            {
                return FontWeight.FromOpenTypeWeight(reader.GetInt32());
            }
            return (FontWeight)new FontWeightConverter().ConvertFromInvariantString(reader.GetString());
        }

        public override void Write(Utf8JsonWriter writer, FontWeight value, JsonSerializerOptions options)
        {
            // Bold is written as 700 and Normal as 400, and both read back through the number
            // branch.
            writer.WriteNumberValue(value.ToOpenTypeWeight());
        }
    }
}
