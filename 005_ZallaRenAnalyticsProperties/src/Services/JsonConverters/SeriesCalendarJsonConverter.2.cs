/*
 * Converts ISeriesCalendar to and from JSON through the flat SerializableSeriesCalendar shape, and
 * always uses ReadOnlyCalculationResultContext.Default.Options in place of the options passed in.
 * Write flattens the display interval into its interval type and the SimpleString of its
 * frequency. Read rebuilds a SeriesCalendar by wrapping that string in a DatedFrequency and
 * pairing it with the interval type in a new DisplayInterval.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    internal class SeriesCalendarJsonConverter
        : JsonConverter<ISeriesCalendar>
    {
        public override ISeriesCalendar? Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            var series = JsonSerializer.Deserialize<SerializableSeriesCalendar>(
                ref reader,
                ReadOnlyCalculationResultContext.Default.Options);
            // A JSON null deserializes to a null shape, so the converter returns a null calendar
            // instead of building one.
            if (series is null)
            {
                return null;
            }

            return new SeriesCalendar(
                new DisplayInterval(new DatedFrequency(series.Frequency), series.IntervalType))
            {
                Id = series.Id,
                Description = series.Description
            };
        }

        public override void Write(
            Utf8JsonWriter writer,
            ISeriesCalendar value,
            JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(
                writer,
                new SerializableSeriesCalendar
                {
                    Id = value.Id,
                    IntervalType = value.DisplayInterval.IntervalType,
                    Frequency = value.DisplayInterval.Frequency.SimpleString,
                    Description = value.Description
                },
                ReadOnlyCalculationResultContext.Default.Options);
        }

        /// <summary>
        /// Plain settable shape the serializer context writes and reads; Frequency holds the string
        /// form that Read parses back into a DatedFrequency.
        /// </summary>
        public class SerializableSeriesCalendar
        {
            public string Id { get; set; } = null!;
            public DisplayIntervalType IntervalType { get; set; }
            public string Frequency { get; set; } = null!;
            public string? Description { get; set; }
        }
    }
}
