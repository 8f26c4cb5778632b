/*
 * Converts Series to and from JSON through the SerializableSeries shape, and always uses
 * ReadOnlyCalculationResultContext.Default.Options instead of the options passed in. Write copies
 * the id, Mri, description and the values enumerated from the series. Read passes the id, Mri and
 * values back to the Series constructor and then sets Description.
 */
using System.Linq;
using ZallaRen.Common.Entities;
using SeriesValueType = System.Decimal;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Serialization;

    using ZallaRen.Common;

    internal class SeriesJsonConverter
        : JsonConverter<Series>
    {
        public override Series? Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            var series = JsonSerializer.Deserialize<SerializableSeries>(
                ref reader,
                ReadOnlyCalculationResultContext.Default.Options);
            if (series is null)
            {
                return null;
            }

            // Select maps each deserialized decimal? to the alias SeriesValueType?, so null
            // entries stay null. The projection is lazy over the deserialized Values.
            return new Series(series.Id, series.Mri, series.Values.Select(v => v as SeriesValueType?))
            {
                Description = series.Description
            };
        }

        public override void Write(
            Utf8JsonWriter writer,
            Series value,
            JsonSerializerOptions options)
        {
            // ToArray enumerates the series once, so the shape holds a materialized array of its
            // nullable values.
            JsonSerializer.Serialize(
                writer,
                new SerializableSeries
                {
                    Id = value.Id,
                    Mri = value.Mri,
                    Description = value.Description,
                    Values = value.ToArray()
                },
                ReadOnlyCalculationResultContext.Default.Options);
        }

        public class SerializableSeries
        {
            public string Id { get; set; } = null!;
            public IEnumerable<decimal?> Values { get; set; } = null!;
            public Mri Mri { get; set; } = null!;
            public string? Description { get; set; }
        }
    }
}
