using System;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.CurrencyConversion
{
    /// <summary>
    /// Converts each observation of a series into another currency at the exchange rate of one
    /// day of its period, the day that the derived converter picks (the first, the last, ...).
    /// The rate of a day is the last one known on or before it.
    /// </summary>
    public abstract class SingleValueCurrencyConverter : ISeriesConverter
    {
        private readonly IExchangeRateInformation m_exchangeRate;
        private readonly Func<SeriesCalendar, int, DateTime> m_dayOfPeriod;

        protected SingleValueCurrencyConverter(IExchangeRateInformation exchangeRate, Func<SeriesCalendar, int, DateTime> dayOfPeriod)
        {
            m_exchangeRate = exchangeRate;
            m_dayOfPeriod = dayOfPeriod;
        }

        /// <summary>
        /// Converts the series; <paramref name="outputCalendar"/> is the calendar of the series or
        /// one with the same indices, and the result takes it.
        /// </summary>
        public Series Convert(Series series, SeriesCalendar outputCalendar)
        {
            var changer = new FirstValueExchangeRateChanger(
                m_exchangeRate.BaseExchangeRateSeriesConverted ?? m_exchangeRate.BaseExchangeRateSeries,
                m_exchangeRate.QuoteExchangeRateSeriesConverted ?? m_exchangeRate.QuoteExchangeRateSeries);
            var observations = series.Observations;
            var values = new ObservationValue[observations.Count];
            for (var i = 0; i < values.Length; i++)
            {
                var index = observations.StartIndex + i;
                var value = observations[index];
                values[i] = value.IsMissing ? value : changer.Change(value, m_dayOfPeriod(outputCalendar, index));
            }

            return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(values, observations.StartIndex), outputCalendar, series.MetaAttributes, series.Labels);
        }
    }
}
