/*
 * Flattens the observations of a series into two parallel arrays of equal length, one of values
 * and one of dates. Each date comes from the series calendar for the same observation index as its
 * value.
 */
using System;
using ZallaRen.Common.Entities;

namespace Belnetor.EViews.Infrastructure
{
    /// <summary>
    /// Helper class which processes an <see cref="Series"/> and returns an array of values and corresponding date array
    /// </summary>
    public sealed class EViewsObservationValueCreator : IEViewsObservationValueCreator
    {
        /// <inheritdoc />
        IObservationValueCreatorResult IEViewsObservationValueCreator.CreateValuesFromSeries(Series series)
        {
            if (series == null)
            {
                throw new ArgumentNullException(nameof(series));
            }

            SeriesCalendar calendar = series.Calendar;
            ObservationValueCollection observations = series.Observations;
            // end is one past the last observation index. With StartIndex 10 and Count 3, the loop
            // reads indexes 10, 11 and 12 into array positions 0, 1 and 2.
            int end = observations.StartIndex + observations.Count;
            var dates = new DateTime[observations.Count];
            var vals = new double[observations.Count];
            // j is the position in the arrays, which start at zero, while i follows the
            // observation indexes, which start at StartIndex.
            var j = 0;
            for (int i = observations.StartIndex; i < end; i++)
            {
                dates[j] = calendar.GetTimeFromIndex(i);
                vals[j] = observations[i].Value;
                ++j;
            }

            return new ObservationValueCreatorResult(vals, dates);
        }

        private sealed class ObservationValueCreatorResult : IObservationValueCreatorResult
        {
            public ObservationValueCreatorResult(double[] values, DateTime[] allDates)
            {
                // Null arrays are rejected, but empty arrays are accepted, so a series with no
                // observations gives two empty arrays.
                this.Values = values ?? throw new ArgumentNullException(nameof(values));
                this.AllDates = allDates ?? throw new ArgumentNullException(nameof(allDates));
            }

            public DateTime[] AllDates { get; }

            public double[] Values { get; }
        }
    }
}
