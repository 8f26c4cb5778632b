using System.Collections;
using System.Collections.Generic;

using ZallaRen.Common.Entities;

using JetBrains.Annotations;

namespace ZallaRen.Common.Charts.StepCollections
{
    /// <summary>
    /// A <see cref="System.Collections.Generic.IEnumerable{T}"/> of Step times with an appended int value
    /// </summary>
    public sealed class WeeklyStepIndexCollection : CalendarIndexCollection
    {
        /// <summary>
        /// Always Daily or Weekly; the constructor rejects any other frequency before storing it.
        /// </summary>
        private readonly SeriesCalendar m_calendar;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeeklyStepIndexCollection"/> class.
        /// </summary>
        /// <param name="calendar">The calendar to which the indices relate.</param>
        /// <param name="range">The range of indices to include.</param>
        /// <param name="step">The step at which label is displayed.</param>
        /// <param name="labelMode"><see cref="SeriesCalendarLabelMode"/> to use to render strings</param>
        /// <param name="minorSampleWidth">Calendar minor tick width.</param>
        /// <param name="majorSampleWidth">Calendar major tick width.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">If <paramref name="calendar"><c>calendar</c></paramref> does not have a weekly or daily frequency.</exception>
        public WeeklyStepIndexCollection([NotNull] SeriesCalendar calendar, DataRange<int> range, int step, SeriesCalendarLabelMode labelMode, double minorSampleWidth, double majorSampleWidth) :
            base(range, step, labelMode, minorSampleWidth, majorSampleWidth)
        {
            // Checking here means GetEnumerator only has to choose between the daily and weekly
            // paths.
            if (calendar.Frequency is not (SeriesCalendarFrequency.Daily or SeriesCalendarFrequency.Weekly))
            {
                throw new System.ArgumentOutOfRangeException(nameof(calendar), "Expected frequency Daily or Weekly.");
            }

            m_calendar = calendar;
        }

        /// <inheritdoc />
        public override IEnumerator<int> GetEnumerator()
        {
            var minimum = Range.Minimum;
            var rangeMaximum = Range.Maximum;

            // Deal with simple case of a weekly calendar with a step of one.
            if (m_calendar.Frequency == SeriesCalendarFrequency.Weekly && Step == 1)
            {
                // Include one index of padding on either side of the range.
                for (int i = minimum - 1; i <= rangeMaximum + 1; i++)
                {
                    // Yields one index of padding on each side. Range 10..20 yields 9 through 21.
                    yield return i;
                }

                // Stops here so the general path below does not yield the same indices again.
                yield break;
            }

            // Daily calendars step by an estimated stride. Weekly calendars restart the step
            // sequence at each year's first week.
            var indexes = m_calendar.Frequency == SeriesCalendarFrequency.Daily
                ? GetIndexesForDailyCalendar(m_calendar, minimum, rangeMaximum, Step)
                : GetIndexesForWeeklyCalendar(m_calendar, minimum, rangeMaximum, Step);

            foreach (var index in indexes)
            {
                yield return index;
            }
        }

        /// <inheritdoc />
        public override SeriesCalendarFrequency Frequency => SeriesCalendarFrequency.Weekly;

        /// <summary>
        /// Walks weekly indices year by year, so every year's labels start from that year's first
        /// week.
        /// </summary>
        private static IEnumerable<int> GetIndexesForWeeklyCalendar(SeriesCalendar calendar, int minimum, int rangeMaximum, int step)
        {
            var minTime = calendar.GetTimeFromIndex(minimum);
            var year = minTime.Year;

            // Handling special case when tick of a weekly series happens to render in the transition between two years
            var dateFromIndex = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 0);
            var endOfYearDateFromIndex = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 52);

            // The return values are ignored here. The out values give the year's starting index
            // and the index used as that year's upper bound.
            calendar.GetIndexInTimeSpan(dateFromIndex, endOfYearDateFromIndex, true, out var indexLookedUpInWeekly);
            calendar.GetIndexInTimeSpan(dateFromIndex, endOfYearDateFromIndex, false, out var endOfRangeIndex);

            // Moves forward in whole steps to within one step below minimum, which leaves one step
            // of padding before the range.
            while (indexLookedUpInWeekly < minimum - step)
            {
                indexLookedUpInWeekly += step;
            }

            while (indexLookedUpInWeekly <= rangeMaximum + step)
            {
                // Yields only indices inside the current year, up to one step past rangeMaximum.
                while (indexLookedUpInWeekly <= endOfRangeIndex && indexLookedUpInWeekly <= rangeMaximum + step)
                {
                    yield return indexLookedUpInWeekly;
                    if (indexLookedUpInWeekly > rangeMaximum)
                    {
                        yield break;
                    }

                    indexLookedUpInWeekly += step;
                }

                // Move on to the following year.
                do
                {
                    // Moves on to the next year and restarts from its first week, so the step
                    // count resets at each year boundary.
                    year++;
                    dateFromIndex = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 0);
                    endOfYearDateFromIndex = SeriesCalendar.GetDateFromOrdinalWithinYear(SeriesCalendarFrequency.Weekly, year, 52);

                    // Stops at the first following year where both lookups succeed.
                    if (calendar.GetIndexInTimeSpan(dateFromIndex, endOfYearDateFromIndex, true, out indexLookedUpInWeekly) &&
                        calendar.GetIndexInTimeSpan(dateFromIndex, endOfYearDateFromIndex, false, out endOfRangeIndex))
                    {
                        break;
                    }
                }
                while (endOfRangeIndex <= rangeMaximum);
            }
        }

        /// <summary>
        /// The stride is step times the count returned for the weekly frequency, truncated to int.
        /// A count of 5.0 with step 2 gives a stride of 10 indices.
        /// </summary>
        private static IEnumerable<int> GetIndexesForDailyCalendar(SeriesCalendar calendar, int minimum, int rangeMaximum, int step)
        {
            // Since we can't guarantee that a weekly series in a yearly scope has equal #observations per year we have to estimate it
            var endOfRangeDateFromIndex = (int)calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Weekly, calendar.DayMask);
            var minimumTime = calendar.GetTimeFromIndex(minimum);
            // Anchors the strides to 1 January of the minimum's year, so labels line up with the
            // year start.
            var dateFromIndexOfMinimumYear = new System.DateTime(minimumTime.Year, 1, 1);

            calendar.GetIndexInTimeSpan(dateFromIndexOfMinimumYear, calendar.GetTimeFromIndex(rangeMaximum), true, out var indexOfFirstYear);

            // Find an index higher than minimum.
            while (indexOfFirstYear < minimum - (step * endOfRangeDateFromIndex))
            {
                indexOfFirstYear += step * endOfRangeDateFromIndex;
            }

            // Continues up to one stride past rangeMaximum to give padding above.
            while (indexOfFirstYear <= rangeMaximum + (step * endOfRangeDateFromIndex))
            {
                yield return indexOfFirstYear;
                indexOfFirstYear += step * endOfRangeDateFromIndex;
            }
        }
    }
}
