using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// The calendar indices that a set of series have in common inside a calculation range: from
    /// the latest first value to the earliest last value. Vectors of each series are read over
    /// that span, and results are put back on the calendar from its start.
    /// </summary>
    public class SeriesIntersection
    {
        private readonly SeriesCalendar m_calendar;

        /// <param name="integrityBridging">When true, only the last stretch in which every series
        /// has a value is taken, so that the vectors hold no missing values; when false, values
        /// missing inside the common span stay in the vectors.</param>
        public SeriesIntersection(IEnumerable<ObservationValueCollection> series, SeriesCalendar calendar, PointInTime rangeStart, PointInTime rangeEnd, bool integrityBridging = false)
        {
            m_calendar = calendar ?? throw new ArgumentNullException(nameof(calendar));
            var collections = series.ToList();
            if (collections.Count == 0)
            {
                throw new InvalidOperationException("No series to intersect");
            }

            int start = (rangeStart ?? PointInTime.Empty).GetCalendarIndex(calendar, false);
            int end = (rangeEnd ?? PointInTime.Empty).GetCalendarIndex(calendar, true);
            foreach (var collection in collections)
            {
                int first = collection.StartIndex;
                int last = collection.StartIndex + collection.Count - 1;
                while (first <= last && collection[first].IsMissing)
                {
                    first++;
                }

                while (last >= first && collection[last].IsMissing)
                {
                    last--;
                }

                start = Math.Max(start, first);
                end = Math.Min(end, last);
            }

            if (integrityBridging && start <= end)
            {
                // Walk back from the end to the first index where a series has no value.
                int runStart = end;
                while (runStart > start && collections.All(c => !c[runStart - 1].IsMissing))
                {
                    runStart--;
                }

                start = runStart;
            }

            StartIndex = start;
            Count = Math.Max(0, end - start + 1);
        }

        public int StartIndex { get; }

        public int Count { get; }

        public int EndIndex => StartIndex + Count - 1;

        public string StartDateString => FormatIndex(StartIndex);

        public string EndDateString => FormatIndex(EndIndex);

        /// <summary>
        /// The values of the series over the common span, each read <paramref name="lag"/>
        /// periods earlier.
        /// </summary>
        public Vector GetVector(ObservationValueCollection values, int lag = 0)
        {
            return new Vector(Count, i => values[StartIndex + i - lag].Value);
        }

        /// <summary>
        /// The observations of the series over the common span, each read <paramref name="lag"/>
        /// periods earlier, numbered from 0.
        /// </summary>
        public ObservationValueCollection GetObservations(ObservationValueCollection values, int lag = 0)
        {
            return values.Slice(StartIndex - lag - values.StartIndex, Count, 0);
        }

        /// <summary>
        /// Puts the values of a vector on the calendar, the first at the start of the common span.
        /// </summary>
        public ObservationValueCollection GetValues(Vector values)
        {
            return new ObservationValueCollection(values, StartIndex);
        }

        private string FormatIndex(int index)
        {
            return Count == 0 ? string.Empty : SeriesCalendarFormatter.FormatPointInTime(CultureInfo.CurrentCulture, null, m_calendar, index);
        }
    }
}
