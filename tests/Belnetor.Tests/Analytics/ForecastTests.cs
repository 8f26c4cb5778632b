/*
 * Feeds a three-month series of 100, 110 and 120 together with a SeriesForecast to
 * ForecastConverter, and checks the output values and calendar. Forecast dates are either month
 * offsets after the last value (RelativeMonthly) or calendar dates (PointInTime). Forecast values
 * are absolute values, absolute changes or percentage changes. PreferForecasts decides whether a
 * forecast replaces a value that already exists.
 */
using System;
using System.Linq;
using Xunit;
using ZallaRen.Analytics;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.Analytics
{
    // The forecasts a series list adds to a series: 100, 110, 120 for January to March 2020.
    public class ForecastTests
    {
        /// <summary>
        /// January to March 2020, starting at index 0.
        /// </summary>
        private static readonly SeriesCalendar Monthly = new(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 3);

        private static Series Convert(ForecastDateMethod dateMethod, ForecastValueMethod valueMethod, bool preferForecasts, params (string Date, double Value)[] forecasts)
        {
            var forecast = new SeriesForecast { DateMethod = dateMethod, ValueMethod = valueMethod, PreferForecasts = preferForecasts };
            forecast.Forecasts.AddRange(forecasts.Select(f => new ForecastObservation { ObservationDate = f.Date, Value = f.Value }));
            var series = new Series("s", "s", new ObservationValueCollection(new[] { 100.0, 110, 120 }.Select(v => new ObservationValue(v)).ToArray(), 0), Monthly, new MetaAttributeCollection().MakeReadOnly());
            // The same calendar is passed as the target, and the converter extends it when
            // forecasts go past March.
            return new ForecastConverter(forecast).Convert(series, Monthly);
        }

        private static double[] Values(Series series) => series.Observations.Select(v => v.Value).ToArray();

        [Fact]
        public void RelativeChangesBuildOnTheLastValueAndOnEachOther()
        {
            // Months after the last value: +10 % of 120 is 132, then +5 % of 132 is 138.6.
            var result = Convert(ForecastDateMethod.RelativeMonthly, ForecastValueMethod.RelativeChange, false, ("2", 5), ("1", 10));

            // Rounded to 10 decimals so that floating-point noise in 132 × 1.05 does not break the
            // comparison.
            Assert.Equal(new[] { 100, 110, 120, 132, 138.6 }, Values(result).Select(v => Math.Round(v, 10)));
            Assert.Equal(5, result.Calendar.Count);
            // Index 4 is May, the second forecast month, and it is flagged as a forecast.
            Assert.True(result.Observations[4].IsForecast);
        }

        [Fact]
        public void DatedValuesFillGapsUnlessForecastsArePreferred()
        {
            // A change of 7 on February's value lands on March; March already has a value.
            var kept = Convert(ForecastDateMethod.PointInTime, ForecastValueMethod.AbsoluteChange, false, ("2020-03-01", 7));
            var replaced = Convert(ForecastDateMethod.PointInTime, ForecastValueMethod.AbsoluteChange, true, ("2020-03-01", 7));

            Assert.Equal(new[] { 100.0, 110, 120 }, Values(kept));
            // Only when forecasts are preferred does 110 + 7 = 117 replace March's 120.
            Assert.Equal(new[] { 100.0, 110, 117 }, Values(replaced));
            // An absolute value dated after the last month extends the series by April.
            Assert.Equal(new[] { 100.0, 110, 120, 90 }, Values(Convert(ForecastDateMethod.PointInTime, ForecastValueMethod.AbsoluteValue, false, ("2020-04-01", 90))));
        }

        [Fact]
        public void ASeriesStartingLaterStillGetsDatesForItsForecasts()
        {
            // February and March hold 110 and 120; a forecast one month after March needs April in the calendar.
            var forecast = new SeriesForecast { DateMethod = ForecastDateMethod.RelativeMonthly, ValueMethod = ForecastValueMethod.AbsoluteValue };
            forecast.Forecasts.Add(new ForecastObservation { ObservationDate = "1", Value = 130 });
            // Starts at index 1, so the two values sit on February and March.
            var series = new Series("s", "s", new ObservationValueCollection(new[] { new ObservationValue(110), new ObservationValue(120) }, 1), Monthly, new MetaAttributeCollection().MakeReadOnly());

            var result = new ForecastConverter(forecast).Convert(series, Monthly);

            // Index 3 is April, and the calendar covers January to April although the series
            // starts in February.
            Assert.Equal(130, result.Observations[3].Value);
            Assert.Equal(4, result.Calendar.Count);
        }
    }
}
