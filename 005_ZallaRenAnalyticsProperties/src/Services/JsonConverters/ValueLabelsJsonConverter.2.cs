/*
 * Converts a sequence of nullable label strings to and from JSON by wrapping it in a
 * SerializableValueLabels object. In the JSON the sequence appears as that object's Values
 * property, not as a bare array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    internal class ValueLabelsJsonConverter
        : JsonConverter<IEnumerable<string?>>
    {
        public override IEnumerable<string?>? Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            var labels = JsonSerializer.Deserialize<SerializableValueLabels>(
                ref reader,
                ReadOnlyCalculationResultContext.Default.Options);
            // Returns null when the JSON is null. Otherwise it returns the wrapper's Values, which
            // may hold null labels.
            return labels?.Values;
        }

        public override void Write(
            Utf8JsonWriter writer,
            IEnumerable<string?> value,
            JsonSerializerOptions options)
        {
            // The passed options are ignored, and serialization goes through
            // ReadOnlyCalculationResultContext.Default.Options.
            JsonSerializer.Serialize(
                writer,
                new SerializableValueLabels { Values = value.ToArray() },
                ReadOnlyCalculationResultContext.Default.Options);
        }

        public class SerializableValueLabels
        {
            public IEnumerable<string?> Values { get; set; } = null!;
        }
    }
}
