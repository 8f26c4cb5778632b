/*
 * Turns custom time ranges into date spans of a calendar and returns the parts of the calendar
 * they do not cover. Each range is snapped to whole calendar periods, the ranges are sorted by
 * start, and overlapping or adjacent ones are merged. The gaps before, between and after the
 * merged ranges are then collected. A range whose end falls before its start throws
 * UserErrorException, which the analysis turns into a channel error.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses.FrequencyConversion;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.FrequencyConversion
{
    public static class FrequencyConversionTimeRangeEvaluator
    {
        public static IReadOnlyList<DataRange<DateTime>>
            GetExcludedTimeRanges(IEnumerable<FrequencyConversionTimeRangeDefinition> timeRanges,
                SeriesCalendar calendar)
        {
            #region merge overlapping time ranges

            // Results are nullable so the merge loop can blank out ranges that another range has
            // absorbed.
            var excludedRanges = timeRanges.Select(timeRange =>
                {
                    // The start goes to its calendar index and back, giving the date of the period
                    // that holds it.
                    var rangeStart = calendar.GetTimeFromIndex(timeRange.StartTime.GetCalendarIndex(calendar, false));
                    // The end goes to the day before the next index's date; with monthly dates on
                    // the first, an end in March gives April 1 minus a day, March 31.
                    var rangeEnd = calendar.GetTimeFromIndex(timeRange.EndTime.GetCalendarIndex(calendar, true) + 1).AddDays(-1);
                    if (rangeEnd < rangeStart)
                    {
                        // An empty point in time is shown as its resolved date in the message.
                        string endString = timeRange.EndTime == PointInTime.Empty ? rangeEnd.ToShortDateString() : timeRange.EndTime.ToString(System.Globalization.CultureInfo.CurrentCulture);
                        string startString = timeRange.StartTime == PointInTime.Empty ? rangeStart.ToShortDateString() : timeRange.StartTime.ToString(System.Globalization.CultureInfo.CurrentCulture);
                        throw new UserErrorException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "End time '{0}' is before Start time '{1}'", endString, startString));
                    }
                    return (DataRange<DateTime>?)new DataRange<DateTime>(rangeStart, rangeEnd);
                }).OrderBy(a => a.Value.Minimum).ToArray();

            // No custom ranges yields an empty list, not the whole calendar as one gap.
            if (excludedRanges.Length == 0)
            {
                return Array.Empty<DataRange<DateTime>>();
            }

            // Merge overlapping ranges
            var mergedRanges = new List<DataRange<DateTime>>();
            // Because ranges are sorted by start, each surviving range absorbs every later range
            // that touches or overlaps it.
            for (int i = 0; i < excludedRanges.Length; i++)
            {
                if (excludedRanges[i] == null)
                {
                    continue;
                }

                var (minimum, maximum) = excludedRanges[i].Value;
                for (int j = i + 1; j < excludedRanges.Length; j++)
                {
                    if (excludedRanges[j] == null)
                    {
                        continue;
                    }

                    var (minimum2, maximum2) = excludedRanges[j].Value;
                    // Also merges ranges that merely touch: with monthly dates, A ending March 31
                    // and B starting in April compares March 31 with March 1 and merges, but A
                    // ending February 28 does not, which leaves March as a gap.
                    if (maximum >= calendar.GetTimeFromIndex(calendar.GetIndexFromTime(minimum2) - 1))
                    {
                        if (maximum2 > maximum)
                        {
                            maximum = maximum2;
                            excludedRanges[i] = new DataRange<DateTime>(minimum, maximum);
                        }
                        // The absorbed range is blanked so the outer loop skips it.
                        excludedRanges[j] = null;
                    }
                }

                mergedRanges.Add(excludedRanges[i].Value);
            }

            #endregion

            #region filter calendar

            var filteredCalendarRanges = new List<DataRange<DateTime>>();
            DateTime start = calendar.StartDate;
            foreach (var (minimum, maximum) in mergedRanges)
            {
                // A gap exists only when the next range starts after the cursor.
                if (minimum > start)
                {
                    int startIndex = calendar.GetIndexFromTime(start);
                    // At the very first date the index is stepped back, because gaps start at the
                    // following index; otherwise the first period would be lost.
                    if (startIndex == calendar.StartIndex && calendar.StartDate == start)
                    {
                        // Consider time of first point
                        startIndex--;
                    }

                    var endIndex = calendar.GetIndexFromTime(minimum);
                    // The gap runs from the period after the cursor up to the day before the
                    // range's period begins.
                    filteredCalendarRanges.Add(new DataRange<DateTime>(calendar.GetTimeFromIndex(startIndex + 1), calendar.GetTimeFromIndex(endIndex).AddDays(-1)));
                }

                // The cursor moves to the range end; sorting and merging keep it moving forward.
                start = maximum;
            }

            // The calendar's last day is the day before the date following its last index.
            var calendarEnd = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count).AddDays(-1);
            // Adds a trailing gap after the last range, if any of the calendar remains.
            if (start < calendarEnd)
            {
                var startIndex = calendar.GetIndexFromTime(start);
                filteredCalendarRanges.Add(new DataRange<DateTime>(calendar.GetTimeFromIndex(startIndex + 1), calendarEnd));
            }

            return filteredCalendarRanges;

            #endregion
        }
    }
}
