using System;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.SeriesExtender
{
    /// <summary>
    /// Base of the extenders that fill the missing observations of a partly covered period from the
    /// observations that the period has (range), at the same frequency.
    /// </summary>
    public abstract class PartialPeriodSeriesExtender : ISeriesExtender
    {
        public ObservationValueCollection Backcast(Series series, SeriesCalendar outputCalendar, ObservationValueCollection range, int expectedCount)
            => new ObservationValueCollection(Extend(range.Reverse().ToArray(), expectedCount).Reverse().ToArray(), range.StartIndex - expectedCount);

        public ObservationValueCollection Forecast(Series series, SeriesCalendar outputCalendar, ObservationValueCollection range, int expectedCount)
            => new ObservationValueCollection(Extend(range.ToArray(), expectedCount), range.StartIndex + range.Count);

        /// <summary>
        /// count values that continue known, which runs towards the values to make.
        /// </summary>
        protected abstract ObservationValue[] Extend(ObservationValue[] known, int count);

        protected static ObservationValue LastKnown(ObservationValue[] known)
        {
            for (int i = known.Length - 1; i >= 0; i--)
            {
                if (!known[i].IsMissing)
                {
                    return known[i];
                }
            }

            return ObservationValue.Missing;
        }
    }

    /// <summary>
    /// Repeats the nearest known value.
    /// </summary>
    public sealed class RepeatLastValueSeriesExtender : PartialPeriodSeriesExtender
    {
        protected override ObservationValue[] Extend(ObservationValue[] known, int count)
            => Enumerable.Repeat(LastKnown(known), count).ToArray();
    }

    /// <summary>
    /// For flows: each missing observation gets the mean of the known ones, so the period's sum is
    /// the known sum scaled up to the whole period.
    /// </summary>
    public sealed class FlowScaleLastSumSeriesExtender : PartialPeriodSeriesExtender
    {
        protected override ObservationValue[] Extend(ObservationValue[] known, int count)
        {
            var present = known.Where(v => !v.IsMissing).ToArray();
            var mean = present.Length == 0 ? ObservationValue.Missing : new ObservationValue(present.Sum(v => v.Value) / present.Length);
            return Enumerable.Repeat(mean, count).ToArray();
        }
    }

    /// <summary>
    /// Continues the rate of change between the two nearest known values: 100 then 110 go on with
    /// 121, 133.1.
    /// </summary>
    public sealed class RateOfChangeSeriesExtender : PartialPeriodSeriesExtender
    {
        protected override ObservationValue[] Extend(ObservationValue[] known, int count)
        {
            var present = known.Where(v => !v.IsMissing).ToArray();
            if (present.Length < 2 || present[^2].Value == 0)
            {
                return Enumerable.Repeat(LastKnown(known), count).ToArray();
            }

            double rate = present[^1].Value / present[^2].Value;
            var result = new ObservationValue[count];
            double value = present[^1].Value;
            for (int i = 0; i < count; i++)
            {
                value *= rate;
                result[i] = new ObservationValue(value);
            }

            return result;
        }
    }

    /// <summary>
    /// Fills with zeros.
    /// </summary>
    public sealed class ZeroSeriesExtender : PartialPeriodSeriesExtender
    {
        protected override ObservationValue[] Extend(ObservationValue[] known, int count)
            => Enumerable.Repeat(ObservationValue.Zero, count).ToArray();
    }
}
