using System.Collections.Generic;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Analyses.RateOfChange
{
    /// <summary>
    /// Rebuilds an index from a series published on a moving base (the meta attribute MoveBase), so
    /// that rates of change can be taken from it. The period before the first one given is taken as
    /// 100; a missing value breaks the chain from there on.
    /// </summary>
    public abstract class MovingBaseToIndexConverter : ISeriesConverter
    {
        protected static readonly ObservationValue Hundred = new ObservationValue(100d);

        public Series Convert(Series series, SeriesCalendar outputCalendar) =>
            new Series(series.Name, series.PrimaryName, ConvertObservations(series.Observations, series.Calendar), outputCalendar, series.MetaAttributes);

        protected abstract ObservationValueCollection ConvertObservations(ObservationValueCollection values, SeriesCalendar calendar);

        /// <summary>
        /// Walks the values with the year and the period within the year of each.
        /// </summary>
        protected static ObservationValueCollection ConvertByYear(ObservationValueCollection values, SeriesCalendar calendar,
            System.Func<int, int, ObservationValue, ObservationValue> convert)
        {
            var result = new ObservationValue[values.Count];
            for (int i = 0; i < result.Length; i++)
            {
                SeriesCalendar.GetOrdinalWithinYear(calendar.GetTimeFromIndex(values.StartIndex + i), calendar.Frequency, out int year, out int ordinal);
                result[i] = convert(year, ordinal, values[values.StartIndex + i]);
            }

            return new ObservationValueCollection(result, values.StartIndex);
        }
    }

    /// <summary>
    /// pp100: each value is its period with the previous period as 100.
    /// </summary>
    public sealed class MovingBaseToIndexPP100Converter : MovingBaseToIndexConverter
    {
        /// <summary>
        /// The index on the values' own periods: the first value stands on a base of 100.
        /// </summary>
        public static ObservationValueCollection Convert(ObservationValueCollection values)
        {
            var result = new ObservationValue[values.Count];
            var previous = Hundred;
            for (int i = 0; i < result.Length; i++)
            {
                previous = result[i] = previous * values[values.StartIndex + i] / Hundred;
            }

            return new ObservationValueCollection(result, values.StartIndex);
        }

        /// <summary>
        /// The series form starts one period earlier, with the base of 100.
        /// </summary>
        protected override ObservationValueCollection ConvertObservations(ObservationValueCollection values, SeriesCalendar calendar) =>
            Convert(values).Prepend(new ObservationValueCollection(new[] { Hundred }, values.StartIndex - 1));
    }

    /// <summary>
    /// py100: each value is its period with the same period of the previous year as 100.
    /// </summary>
    public sealed class MovingBaseToIndexPY100Converter : MovingBaseToIndexConverter
    {
        public static ObservationValueCollection Convert(ObservationValueCollection values, SeriesCalendar calendar)
        {
            var index = new Dictionary<(int, int), ObservationValue>();
            return ConvertByYear(values, calendar, (year, ordinal, value) =>
                index[(year, ordinal)] = (index.TryGetValue((year - 1, ordinal), out var previous) ? previous : Hundred) * value / Hundred);
        }

        protected override ObservationValueCollection ConvertObservations(ObservationValueCollection values, SeriesCalendar calendar) => Convert(values, calendar);
    }

    /// <summary>
    /// decpy100: each value is its period with the last period of the previous year as 100.
    /// </summary>
    public sealed class MovingBaseToIndexDECPY100Converter : MovingBaseToIndexConverter
    {
        public static ObservationValueCollection Convert(ObservationValueCollection values, SeriesCalendar calendar)
        {
            var lastOfYear = new Dictionary<int, ObservationValue>();
            return ConvertByYear(values, calendar, (year, ordinal, value) =>
                lastOfYear[year] = (lastOfYear.TryGetValue(year - 1, out var previous) ? previous : Hundred) * value / Hundred);
        }

        protected override ObservationValueCollection ConvertObservations(ObservationValueCollection values, SeriesCalendar calendar) => Convert(values, calendar);
    }

    /// <summary>
    /// cppy100: each value is the year to date (the periods of the year up to its own) with the same
    /// periods of the previous year as 100. A period's index is its year to date less the one
    /// before; a year that starts after its first period spreads its first year to date evenly.
    /// </summary>
    public sealed class MovingBaseToIndexCPPY100Converter : MovingBaseToIndexConverter
    {
        public static ObservationValueCollection Convert(ObservationValueCollection values, SeriesCalendar calendar)
        {
            var yearToDate = new Dictionary<(int, int), ObservationValue>();
            return ConvertByYear(values, calendar, (year, ordinal, value) =>
            {
                var baseYearToDate = yearToDate.TryGetValue((year - 1, ordinal), out var previousYear) ? previousYear : new ObservationValue(100d * (ordinal + 1));
                var current = yearToDate[(year, ordinal)] = baseYearToDate * value / Hundred;
                var before = ordinal == 0 ? ObservationValue.Zero
                    : yearToDate.TryGetValue((year, ordinal - 1), out var previousPeriod) ? previousPeriod
                    : current * new ObservationValue((double)ordinal / (ordinal + 1));
                return current - before;
            });
        }

        protected override ObservationValueCollection ConvertObservations(ObservationValueCollection values, SeriesCalendar calendar) => Convert(values, calendar);
    }
}
