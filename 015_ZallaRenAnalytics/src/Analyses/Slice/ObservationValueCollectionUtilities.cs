using System;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Slice
{
    /// <summary>
    /// Spreads observations over a calendar that uses more days, for slices matched by date.
    /// </summary>
    public static class ObservationValueCollectionUtilities
    {
        /// <summary>
        /// Spreads the observations of <paramref name="series"/> over a calendar of the same
        /// frequency that uses every day of <paramref name="dayMask"/>, with the same start date and
        /// start index as the series' calendar. A period that the series' calendar does not use gets
        /// a missing value marked Skip; the collection is indexed in the wider calendar.
        /// </summary>
        public static ObservationValueCollection CreateObservationValuesWithSkips(Series series, Weekdays dayMask)
        {
            SeriesCalendar calendar = series.Calendar;
            ObservationValueCollection observations = series.Observations;
            var wide = new SeriesCalendar(calendar.Frequency, dayMask, calendar.StartDate, calendar.StartIndex, calendar.Count);
            if (observations.Count == 0)
            {
                return new ObservationValueCollection(Array.Empty<ObservationValue>(), wide.StartIndex);
            }

            int first = wide.GetIndexFromTime(calendar.GetTimeFromIndex(observations.StartIndex));
            int last = wide.GetIndexFromTime(calendar.GetTimeFromIndex(observations.StartIndex + observations.Count - 1));
            ObservationValue[] values = Enumerable.Repeat(new ObservationValue(double.NaN, ObservationProperties.Skip), last - first + 1).ToArray();
            for (int i = observations.StartIndex; i < observations.StartIndex + observations.Count; i++)
            {
                values[wide.GetIndexFromTime(calendar.GetTimeFromIndex(i)) - first] = observations[i];
            }

            return new ObservationValueCollection(values, first);
        }
    }
}
