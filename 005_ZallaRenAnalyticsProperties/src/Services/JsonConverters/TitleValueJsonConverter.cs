/*
 * Reads and writes a TitleValue via SerializableMetaAttributeValue. Write builds that record from
 * the name and value with ToSerializable, and Read takes back its name and ObjectValue.
 */
using ZallaRen.Common.Entities;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public sealed class TitleValueJsonConverter : JsonConverter<TitleValue>
    {
        public override TitleValue Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var serialized = JsonSerializer.Deserialize<SerializableMetaAttributeValue>(ref reader, options);
            // Only Name and ObjectValue are taken from the deserialized record to construct the
            // TitleValue.
            return new TitleValue(serialized!.Name, serialized.ObjectValue);
        }

        public override void Write(Utf8JsonWriter writer, TitleValue value, JsonSerializerOptions options) =>
            JsonSerializer.Serialize(writer, SerializableMetaAttributeValue.ToSerializable(value.Name, value.Value, true), options);
    }
}
