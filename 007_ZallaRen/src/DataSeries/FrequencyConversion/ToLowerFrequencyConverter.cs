using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.SeriesExtender;

namespace ZallaRen.DataSeries.FrequencyConversion
{
    /// <summary>
    /// Converts a series to a lower frequency (months to quarters): each output period takes one
    /// value made from the input observations dated within it. A period that the input covers only
    /// in part (at the start or end of the series) is completed by the partial-periods extender;
    /// without one it stays missing.
    /// </summary>
    public abstract class ToLowerFrequencyConverter : ISeriesConverter
    {
        private readonly ISeriesExtender m_partialPeriodsExtender;

        protected ToLowerFrequencyConverter(ISeriesExtender partialPeriodsExtender)
        {
            m_partialPeriodsExtender = partialPeriodsExtender;
        }

        public Series Convert(Series series, SeriesCalendar outputCalendar)
        {
            var input = series.Observations;
            var inputCalendar = series.Calendar;
            if (input.Count == 0)
            {
                return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(Array.Empty<ObservationValue>(), outputCalendar.StartIndex), outputCalendar, series.MetaAttributes, series.Labels);
            }

            var (start, count) = outputCalendar.GetRangeOfOtherSeries(inputCalendar, input.StartIndex, input.Count, true);
            var values = new ObservationValue[count];
            int inputEnd = input.StartIndex + input.Count;
            for (int i = 0; i < count; i++)
            {
                // The input periods that make up this output period.
                var (periodStart, periodCount) = inputCalendar.GetRangeOfOtherSeries(outputCalendar, start + i, 1, false);
                int availableStart = Math.Max(periodStart, input.StartIndex);
                int availableEnd = Math.Min(periodStart + periodCount, inputEnd);
                if (periodCount == 0 || availableEnd <= availableStart)
                {
                    values[i] = ObservationValue.Missing;
                    continue;
                }

                var available = input.SubRange(availableStart, availableEnd - availableStart);
                var period = new List<ObservationValue>(periodCount);
                int before = availableStart - periodStart;
                int after = periodStart + periodCount - availableEnd;
                if (before > 0 || after > 0)
                {
                    if (m_partialPeriodsExtender == null)
                    {
                        values[i] = ObservationValue.Missing;
                        continue;
                    }

                    if (before > 0)
                    {
                        period.AddRange(m_partialPeriodsExtender.Backcast(series, inputCalendar, available, before));
                    }

                    period.AddRange(available);
                    if (after > 0)
                    {
                        period.AddRange(m_partialPeriodsExtender.Forecast(series, inputCalendar, available, after));
                    }
                }
                else
                {
                    period.AddRange(available);
                }

                values[i] = Aggregate(period);
            }

            return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(values, start), outputCalendar, series.MetaAttributes, series.Labels);
        }

        /// <summary>
        /// The value of one output period from its input observations, in date order.
        /// </summary>
        protected abstract ObservationValue Aggregate(IReadOnlyList<ObservationValue> period);
    }

    /// <summary>
    /// The last value of each period that is not missing.
    /// </summary>
    public sealed class LastValueToLowerFrequencyConverter(ISeriesExtender partialPeriodsExtender) : ToLowerFrequencyConverter(partialPeriodsExtender)
    {
        protected override ObservationValue Aggregate(IReadOnlyList<ObservationValue> period)
        {
            for (int i = period.Count - 1; i >= 0; i--)
            {
                if (!period[i].IsMissing)
                {
                    return period[i];
                }
            }

            return ObservationValue.Missing;
        }
    }

    /// <summary>
    /// The first value of each period that is not missing.
    /// </summary>
    public sealed class FirstValueToLowerFrequencyConverter(ISeriesExtender partialPeriodsExtender) : ToLowerFrequencyConverter(partialPeriodsExtender)
    {
        protected override ObservationValue Aggregate(IReadOnlyList<ObservationValue> period)
        {
            foreach (var value in period)
            {
                if (!value.IsMissing)
                {
                    return value;
                }
            }

            return ObservationValue.Missing;
        }
    }

    /// <summary>
    /// The sum of each period, for flows; a missing value makes the sum missing.
    /// </summary>
    public sealed class FlowToLowerFrequencyConverter(ISeriesExtender partialPeriodsExtender) : ToLowerFrequencyConverter(partialPeriodsExtender)
    {
        protected override ObservationValue Aggregate(IReadOnlyList<ObservationValue> period)
        {
            var sum = ObservationValue.Zero;
            foreach (var value in period)
            {
                sum += value;
            }

            return sum;
        }
    }

    /// <summary>
    /// The mean of the values of each period that are not missing.
    /// </summary>
    public sealed class AverageValueToLowerFrequencyConverter(ISeriesExtender partialPeriodsExtender) : ToLowerFrequencyConverter(partialPeriodsExtender)
    {
        protected override ObservationValue Aggregate(IReadOnlyList<ObservationValue> period)
        {
            double sum = 0;
            int count = 0;
            foreach (var value in period)
            {
                if (!value.IsMissing)
                {
                    sum += value.Value;
                    count++;
                }
            }

            return count == 0 ? ObservationValue.Missing : new ObservationValue(sum / count);
        }
    }

    /// <summary>
    /// The highest value of each period.
    /// </summary>
    public sealed class HighestValueToLowerFrequencyConverter(ISeriesExtender partialPeriodsExtender) : ToLowerFrequencyConverter(partialPeriodsExtender)
    {
        protected override ObservationValue Aggregate(IReadOnlyList<ObservationValue> period)
        {
            var result = ObservationValue.Missing;
            foreach (var value in period)
            {
                if (!value.IsMissing && (result.IsMissing || value.Value > result.Value))
                {
                    result = value;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// The lowest value of each period.
    /// </summary>
    public sealed class LowestValueToLowerFrequencyConverter(ISeriesExtender partialPeriodsExtender) : ToLowerFrequencyConverter(partialPeriodsExtender)
    {
        protected override ObservationValue Aggregate(IReadOnlyList<ObservationValue> period)
        {
            var result = ObservationValue.Missing;
            foreach (var value in period)
            {
                if (!value.IsMissing && (result.IsMissing || value.Value < result.Value))
                {
                    result = value;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// For percentage changes: the changes of a period compounded into one, so 1% and 2% give
    /// 3.02%. A missing change makes the period missing.
    /// </summary>
    public sealed class PercentageChangeToLowerFrequencyConverter(ISeriesExtender partialPeriodsExtender) : ToLowerFrequencyConverter(partialPeriodsExtender)
    {
        protected override ObservationValue Aggregate(IReadOnlyList<ObservationValue> period)
        {
            double factor = 1;
            foreach (var value in period)
            {
                if (value.IsMissing)
                {
                    return ObservationValue.Missing;
                }

                factor *= 1 + value.Value / 100;
            }

            return new ObservationValue((factor - 1) * 100);
        }
    }
}
