/*
 * Multiplies each present observation of a series by one exchange rate, picked from the weekday
 * rates of that observation's period in the output calendar. Convert walks the periods and gets
 * one rate per weekday from an exchange-rate changer built over the rate series. It hands the list
 * to SelectRate, which each subclass overrides: the median of the first five, the median of the
 * last five, or the mean. The returned series keeps the input's names, attributes, labels and
 * start index but takes the output calendar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.CurrencyConversion
{
    /// <summary>
    /// Converts each observation of a series into another currency at one rate made from the daily
    /// rates (Monday to Friday) of its period: the median of the first five days, the median of
    /// the last five, or the average of all. The rate of a day is the last one known on or before
    /// it, as for <see cref="SingleValueCurrencyConverter"/>.
    /// </summary>
    public abstract class PeriodRateCurrencyConverter : ISeriesConverter
    {
        private readonly IExchangeRateInformation m_exchangeRate;

        protected PeriodRateCurrencyConverter(IExchangeRateInformation exchangeRate)
        {
            m_exchangeRate = exchangeRate;
        }

        /// <summary>The rate for a period from its daily rates, in date order (none missing).</summary>
        protected abstract ObservationValue SelectRate(IReadOnlyList<ObservationValue> dailyRates);

        /// <summary>
        /// Sorts the values and takes the middle one, or the mean of the two middle ones for an
        /// even count. No rates give Missing.
        /// </summary>
        protected static ObservationValue Median(IEnumerable<ObservationValue> rates)
        {
            var sorted = rates.Select(r => r.Value).OrderBy(v => v).ToList();
            if (sorted.Count == 0)
            {
                return ObservationValue.Missing;
            }

            // Example: 1.3, 1.1, 1.5, 1.2 sort to 1.1, 1.2, 1.3, 1.5 and give (1.2 + 1.3) / 2 =
            // 1.25. With five values, the one at position 2 is taken.
            return new ObservationValue(sorted.Count % 2 == 1 ? sorted[sorted.Count / 2] : (sorted[sorted.Count / 2 - 1] + sorted[sorted.Count / 2]) / 2);
        }

        public Series Convert(Series series, SeriesCalendar outputCalendar)
        {
            // For each side, the converted rate series is used where one is set, else the loaded
            // series.
            var changer = new FirstValueExchangeRateChanger(
                m_exchangeRate.BaseExchangeRateSeriesConverted ?? m_exchangeRate.BaseExchangeRateSeries,
                m_exchangeRate.QuoteExchangeRateSeriesConverted ?? m_exchangeRate.QuoteExchangeRateSeries);
            // Changing a value of 1 yields the rate itself for the given day.
            var one = new ObservationValue(1.0);
            var observations = series.Observations;
            var values = new ObservationValue[observations.Count];
            for (var i = 0; i < values.Length; i++)
            {
                var index = observations.StartIndex + i;
                var value = observations[index];
                // A missing observation is kept as it is, and no rates are looked up for it.
                if (value.IsMissing)
                {
                    values[i] = value;
                    continue;
                }

                var dailyRates = new List<ObservationValue>();
                // The observation's index is read as a period of the output calendar. Every
                // calendar day from its start date to its end date, both included, is visited.
                for (var day = outputCalendar.GetTimeFromIndex(index).Date; day <= outputCalendar.GetEndTimeFromIndex(index).Date; day = day.AddDays(1))
                {
                    if (day.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday)
                    {
                        continue;
                    }

                    var rate = changer.Change(one, day);
                    // Days with no rate are dropped, so the list handed on holds only present
                    // rates. It may be shorter than the weekday count, or empty.
                    if (!rate.IsMissing)
                    {
                        dailyRates.Add(rate);
                    }
                }

                // The one rate chosen for the period scales the observation's value.
                values[i] = value * SelectRate(dailyRates);
            }

            return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(values, observations.StartIndex), outputCalendar, series.MetaAttributes, series.Labels);
        }
    }

    public class First5DayMedianValueCurrencyConverter : PeriodRateCurrencyConverter
    {
        public First5DayMedianValueCurrencyConverter(IExchangeRateInformation exchangeRate) : base(exchangeRate)
        {
        }

        /// <summary>
        /// Take(5) keeps fewer rates when the period has fewer rated weekdays.
        /// </summary>
        protected override ObservationValue SelectRate(IReadOnlyList<ObservationValue> dailyRates) => Median(dailyRates.Take(5));
    }

    public class Last5DayMedianValueCurrencyConverter : PeriodRateCurrencyConverter
    {
        public Last5DayMedianValueCurrencyConverter(IExchangeRateInformation exchangeRate) : base(exchangeRate)
        {
        }

        /// <summary>
        /// Skips all but the last five: with three rates the skip is 0 and all three are used; with
        /// 22 it is 17.
        /// </summary>
        protected override ObservationValue SelectRate(IReadOnlyList<ObservationValue> dailyRates) => Median(dailyRates.Skip(Math.Max(0, dailyRates.Count - 5)));
    }

    public class AverageValueCurrencyConverter : PeriodRateCurrencyConverter
    {
        public AverageValueCurrencyConverter(IExchangeRateInformation exchangeRate) : base(exchangeRate)
        {
        }

        /// <summary>
        /// An empty list gives Missing, rather than the exception Enumerable.Average throws on no
        /// elements.
        /// </summary>
        protected override ObservationValue SelectRate(IReadOnlyList<ObservationValue> dailyRates) =>
            dailyRates.Count == 0 ? ObservationValue.Missing : new ObservationValue(dailyRates.Average(r => r.Value));
    }
}
