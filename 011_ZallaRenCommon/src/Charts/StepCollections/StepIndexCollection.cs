using System.Collections;
using System.Collections.Generic;

using ZallaRen.Common.Entities;

using JetBrains.Annotations;

namespace ZallaRen.Common.Charts.StepCollections
{
    /// <summary>
    /// A <see cref="System.Collections.Generic.IEnumerable{T}"/> of Step times with an appended int value
    /// </summary>
    public sealed class StepIndexCollection : CalendarIndexCollection
    {
        /// <summary>
        /// Calendar used both to clamp the visible range and to convert between indices and times.
        /// Frequency reports this calendar's frequency.
        /// </summary>
        private readonly SeriesCalendar m_calendar;

        /// <summary>
        /// Initializes a new instance of the <see cref="StepIndexCollection"/> class.
        /// </summary>
        /// <param name="calendar">Calendar</param>
        /// <param name="range">The range of indices to include.</param>
        /// <param name="step">The step at which label is displayed.</param>
        /// <param name="labelMode"><see cref="SeriesCalendarLabelMode"/> to use to render strings</param>
        /// <param name="minorSampleWidth">Calendar minor tick width.</param>
        /// <param name="majorSampleWidth">Calendar major tick width.</param>
        public StepIndexCollection([NotNull] SeriesCalendar calendar, DataRange<int> range, int step, SeriesCalendarLabelMode labelMode, double minorSampleWidth, double majorSampleWidth) :
            base(range, step, labelMode, minorSampleWidth, majorSampleWidth)
        {
            m_calendar = calendar;
        }

        /// <inheritdoc />
        public override IEnumerator<int> GetEnumerator()
        {
            // Clamp visible range to series range.
            var visibleRangeStart = System.Math.Max(Range.Minimum, m_calendar.ValidIndexRange.Item1);
            // Both ends are clamped to the calendar's valid indices. For example, range 5..120
            // with valid indices 10..100 gives a visible span of 10..100.
            var visibleRangeEnd = System.Math.Min(Range.Maximum, m_calendar.ValidIndexRange.Item2);

            int firstIndex = visibleRangeStart;

            // If the number of steps per year is not 1, the series may not have a
            // representative value for the tick label. Make sure that there is a larger
            // range to look up before and after the visible range.
            if (m_calendar.Frequency != SeriesCalendarFrequency.Annual && Step != 1)
            {
                System.DateTime startOfFirstYear = m_calendar.GetTimeFromIndex(visibleRangeStart);
                startOfFirstYear = new System.DateTime(startOfFirstYear.Year, 1, 1);
                System.DateTime endTime = m_calendar.GetTimeFromIndex(visibleRangeEnd);

                // Starts at the first index on or after 1 January of the first visible year, then
                // moves forward in whole steps until it reaches the visible start, so labels stay
                // aligned to the year start. The loop also stops once the start time passes the
                // end time.
                while (startOfFirstYear <= endTime && m_calendar.GetIndexInTimeSpan(startOfFirstYear, endTime, true, out firstIndex) && firstIndex < visibleRangeStart)
                {
                    firstIndex += Step;
                    startOfFirstYear = m_calendar.GetTimeFromIndex(firstIndex);
                }
            }

            // We want to make sure that the Step "domain" (i.e. the values for which the
            // actual step label is shown) extends one step before the first visible index
            // (if any) and one step after the last visible index (if any). This is done
            // to ensure that the appropriate label values are shown before and after the
            // visible indices.
            int step = Step;

            // The "-step" here is to ensure the lower edge value of the range is also computed.
            var firstIndexMinusOne = firstIndex - step;

            // One step of padding below is added only when it stays strictly above the first valid
            // index. Equality also drops it.
            if (firstIndexMinusOne <= m_calendar.ValidIndexRange.Item1)
            {
                firstIndexMinusOne = firstIndex;
            }

            var lastIndex = visibleRangeEnd + step;

            // Same rule at the top: one step of padding above only while it stays strictly below
            // the last valid index.
            if (lastIndex >= m_calendar.ValidIndexRange.Item2)
            {
                lastIndex = visibleRangeEnd;
            }

            // For example, firstIndex 12, step 3, visible end 30 and valid indices 0..100 yield 9,
            // 12, ..., 33.
            for (var i = firstIndexMinusOne; i <= lastIndex; i += step)
            {
                yield return i;
            }
        }

        /// <inheritdoc />
        public override SeriesCalendarFrequency Frequency => m_calendar.Frequency;
    }
}
