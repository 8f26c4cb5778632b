/*
 * Converts a SeriesCalendar to and from JSON through the nested SerializableSeriesCalendar record.
 * Read buffers the current JSON value as a document, maps it onto the record and passes the
 * record's fields to the calendar constructor. Write copies the calendar's properties into the
 * record, including its skipped dates gathered into a list, and emits that record.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public sealed class SeriesCalendarJsonConverter : JsonConverter<SeriesCalendar>
    {
        public override SeriesCalendar Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var json = JsonDocument.ParseValue(ref reader); //create JD w/o disposing reader
            var serialized = JsonSerializer.Deserialize<SerializableSeriesCalendar>(json, options);
            SeriesCalendar calendar = new(serialized.Frequency, serialized.DayMask, serialized.StartDate, serialized.StartIndex,
                serialized.Count, serialized.SkipDates);
            return calendar;
        }

        public override void Write(Utf8JsonWriter writer, SeriesCalendar value, JsonSerializerOptions options)
        {
            var json = new SerializableSeriesCalendar(value.StartIndex, value.Count, value.StartDate, value.Frequency,
                value.DayMask, value.GetSkippedDates().ToList());
            // The record is first serialized to a string. With validation on, WriteRawValue checks
            // that the string is well-formed JSON before writing it into the output.
            writer.WriteRawValue(JsonSerializer.Serialize(json, options), skipInputValidation: false);
        }

        public sealed record SerializableSeriesCalendar(int StartIndex, int Count, DateTime StartDate,
            SeriesCalendarFrequency Frequency, Weekdays DayMask, List<DateTime> SkipDates);
    }
}
