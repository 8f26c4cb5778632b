/*
 * Flattens a series into two parallel arrays: one holds the calendar date for each observation and
 * the other holds its numeric value, both in index order.
 */
using System;
using ZallaRen.Common.Entities;

namespace Belnetor.EViews.Infrastructure
{
    /// <inheritdoc/>
    public sealed class EViewsObservationValueCreator : IEViewsObservationValueCreator
    {
        IObservationValueCreatorResult IEViewsObservationValueCreator.CreateValuesFromSeries(Series series)
        {
            ArgumentNullException.ThrowIfNull(series);

            SeriesCalendar calendar = series.Calendar;
            ObservationValueCollection observations = series.Observations;
            // The end index is exclusive. With StartIndex 10 and Count 3, calendar indexes 10, 11
            // and 12 fill array slots 0 to 2.
            int endIndex = observations.StartIndex + observations.Count;

            DateTime[] observationDates = new DateTime[observations.Count];
            double[] values = new double[observations.Count];

            // This counter is kept apart from the loop index because observations are addressed by
            // calendar index, while the arrays start at zero.
            int i = 0;
            for (int index = observations.StartIndex; index < endIndex; index++)
            {
                observationDates[i] = calendar.GetTimeFromIndex(index);
                values[i] = observations[index].Value;
                i++;
            }

            return new ObservationValueCreatorResult(values, observationDates);
        }

        /// <summary>
        /// Holds the two arrays, which always have the same length; an empty series gives two empty
        /// arrays.
        /// </summary>
        private sealed class ObservationValueCreatorResult : IObservationValueCreatorResult
        {
            public ObservationValueCreatorResult(double[] values, DateTime[] allDates)
            {
                Values = values ?? throw new ArgumentNullException(nameof(values));
                AllDates = allDates ?? throw new ArgumentNullException(nameof(allDates));
            }
            public DateTime[] AllDates { get; }
            public double[] Values { get; }
        }
    }
}
