/*
 * Converts a Series to and from JSON through the flat SerializableSeries record, in which all
 * observations travel as one text string built with the series' calendar. Skip dates are not
 * stored as their own field. Instead, Read parses the observation text, takes the indices reported
 * as skipped, turns them into dates and rebuilds the calendar with them. The calendar spans every
 * parsed observation, while the returned series keeps only the window that the stored observations
 * start index and count describe.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public sealed class SeriesJsonConverter : JsonConverter<Series>
    {
        public override Series Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var serialized = JsonSerializer.Deserialize<SerializableSeries>(ref reader, options);

            var (observations, skippedIndices) = ObservationValueCollection.Parse(serialized.Observations, serialized.CalendarStartIndex, 1);
            // The calendar count is the number of parsed observations before any trimming, and
            // this first calendar has no skip dates.
            SeriesCalendar calendar = new(serialized.Frequency, serialized.DayMask, serialized.StartDate, serialized.CalendarStartIndex,
                observations.Count);

            // Skipped indices are converted to dates with the skip-free calendar built just above,
            // and the calendar is then rebuilt with those dates. When nothing was skipped, the
            // first calendar is kept as it is.
            if ((skippedIndices?.Count ?? 0) > 0)
            {
                var skipDates = new List<DateTime>(skippedIndices!.Count);
                foreach (var index in skippedIndices!)
                {
                    skipDates.Add(calendar.GetTimeFromIndex(index));
                }
                calendar = new SeriesCalendar(serialized.Frequency, serialized.DayMask, serialized.StartDate,
                    serialized.CalendarStartIndex, observations.Count, skipDates);
            }
            // The trimming happens after the calendar is built, so the calendar still covers all
            // parsed observations, not just the window.
            observations = observations.SubRange(serialized.ObservationsStartIndex, serialized.ObservationsCount);
            return new(serialized.Name, serialized.PrimaryName, observations, calendar,
                serialized.MetaAttributes.MakeImmutable(), serialized.Labels);
        }

        public override void Write(Utf8JsonWriter writer, Series value, JsonSerializerOptions options)
        {
            // The observations' own start index and count are stored next to the calendar's fields
            // so that Read can cut the same window out again.
            var serialized = new SerializableSeries(value.Name, value.PrimaryName, value.Observations.ToString(value.Calendar),
                value.Observations.StartIndex, value.Observations.Count, value.Calendar.StartIndex, value.Calendar.StartDate,
                value.Calendar.Frequency, value.Calendar.DayMask,
                value.MetaAttributes, value.Labels);
            JsonSerializer.Serialize(writer, serialized, options);
        }

        public sealed record SerializableSeries(string Name, string PrimaryName, string Observations, int ObservationsStartIndex,
            int ObservationsCount, int CalendarStartIndex, DateTime StartDate, SeriesCalendarFrequency Frequency, Weekdays DayMask,
            MetaAttributeCollection MetaAttributes, ValueLabels Labels);
    }
}
