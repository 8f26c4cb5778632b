/*
 * Reads and writes ValueLabels as a start index plus an array of MetaAttributeCollection labels.
 * In each direction, both pass through the SerializableValueLabels record.
 */
using ZallaRen.Common.Entities;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public sealed class ValueLabelsJsonConverter : JsonConverter<ValueLabels>
    {
        public override ValueLabels Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var serialized = JsonSerializer.Deserialize<SerializableValueLabels>(ref reader, options);
            return new ValueLabels(serialized!.StartIndex, serialized.Labels);
        }

        public override void Write(Utf8JsonWriter writer, ValueLabels value, JsonSerializerOptions options) =>
            JsonSerializer.Serialize(writer, new SerializableValueLabels(value.StartIndex, value.Labels), options);

        /// <summary>
        /// Labels is an array, so the order of the collections is kept on a round trip. Each
        /// collection is written by whatever handling the options give MetaAttributeCollection.
        /// </summary>
        public sealed record SerializableValueLabels(int StartIndex, MetaAttributeCollection[] Labels);
    }
}
