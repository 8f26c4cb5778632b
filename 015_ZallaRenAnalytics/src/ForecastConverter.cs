/*
 * Merges forecast values into a time series on a calendar. Convert first turns the
 * SeriesForecast's entries into (calendar index, value) pairs with ConvertToObservations. Each
 * entry is placed either by its own date or by a count of periods after the series' last valid
 * observation. Its value is an absolute figure, an absolute change or a percent change from an
 * earlier value. CalculateSeries then widens the series until every pair fits and overlays the
 * pairs. Pairs are built in sorted date order, and each one can take its base from pairs already
 * built, so later forecasts chain off earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics
{
    /// <summary>
    /// A facility for converting the input forecast values into the given series.
    /// </summary>
    public class ForecastConverter : ISeriesConverter
    {
        /// <summary>
        /// Supplies the forecast entries and the DateMethod, ValueMethod and PreferForecasts
        /// settings. PreferForecasts decides both whether a forecast overwrites a known value and
        /// which value GetRelativeValue takes as a base.
        /// </summary>
        private readonly SeriesForecast m_forecast;
        /// <summary>
        /// Divisor that turns a RelativeChange percentage into a fraction.
        /// </summary>
        private static readonly ObservationValue OneHundred = new ObservationValue(100.0D);

        public ForecastConverter(SeriesForecast forecast)
        {
            m_forecast = forecast ?? throw new ArgumentNullException(nameof(forecast));
        }

        public Series Convert(Series series, SeriesCalendar outputCalendar)
        {
            // Pairs are computed against the input series' own observations before anything is
            // inserted, so change-based values start from input data or earlier pairs, not from
            // the widened output.
            IReadOnlyCollection<(int calendarIndex, ObservationValue value)> forecastObservations = ConvertToObservations(m_forecast.Forecasts, outputCalendar, series.Observations, m_forecast.DateMethod, m_forecast.ValueMethod);
            return CalculateSeries(series, outputCalendar, forecastObservations);
        }

        /// <summary>
        /// Inserts precalulated forecasted observations into series.
        /// </summary>
        /// <param name="series"></param>
        /// <param name="outputCalendar"></param>
        /// <param name="forecastObservations">Precalculated forecasted observations.</param>
        /// <returns></returns>
        public Series Convert(Series series, SeriesCalendar outputCalendar, IReadOnlyCollection<(int calendarIndex, ObservationValue value)> forecastObservations)
        {
            // ConvertToObservations is bypassed here, so the tuples must already be indices on
            // outputCalendar; of the forecast settings, only PreferForecasts is read.
            return CalculateSeries(series, outputCalendar, forecastObservations);
        }

        /// <summary>
        /// Inserts forecasted observations into series.
        /// </summary>
        /// <param name="series"></param>
        /// <param name="outputCalendar"></param>
        /// <param name="forecastObservations">Forecasted observations.</param>
        /// <returns></returns>
        private Series CalculateSeries(Series series, SeriesCalendar outputCalendar, IReadOnlyCollection<(int calendarIndex, ObservationValue value)> forecastObservations)
        {
            var inputObservations = series.Observations;
            var startIndex = inputObservations.StartIndex;

            if (forecastObservations.Count == 0)
            {
                return series;
            }

            // Output runs from the input start to the later of the last input index and the
            // highest forecast index. Example: StartIndex 10 with 5 values ends at 14, so a
            // forecast at 17 gives 17 - 10 + 1 = 8.
            var outputCount = Math.Max(forecastObservations.Max(x => x.calendarIndex), startIndex + inputObservations.Count - 1) - (series.Observations.StartIndex) + 1;

            var data = new ObservationValue[outputCount];

            // First, fill the expanded data with a missing values.
            for (int index = 0; index < data.Length; index++)
            {
                data[index] = ObservationValue.Missing;
            }

            // Second, copy over the existing values.
            for (var index = 0; index < series.Observations.Count; index += 1)
            {
                data[index] = series.Observations[index + startIndex];
            }

            // Third overlay forecast observations.
            foreach ((int calendarIndex, ObservationValue value) in forecastObservations)
            {
                var index = calendarIndex - startIndex;

                // A pair before the series start gives a negative index and is dropped. A pair
                // replaces a present value only when PreferForecasts is set; otherwise it only
                // fills gaps and the extended tail. With duplicate indices, the last pair wins
                // when forecasts are preferred, and otherwise the first non-missing pair stays.
                if (index >= 0 && (m_forecast.PreferForecasts || data[index].IsMissing))
                {
                    data[index] = value;
                }
            }

            // Finally, map the data onto a calendar.
            var outputDates = startIndex + outputCount > outputCalendar.Count
                ? new SeriesCalendar(outputCalendar, 0, startIndex + outputCount - outputCalendar.Count)
                : outputCalendar;

            // When the data runs past the end of outputCalendar, a SeriesCalendar built from
            // outputCalendar with the shortfall is used; for example, start 10 plus 8 values
            // against 16 entries gives 2. Otherwise outputCalendar is used as is.
            return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(data, startIndex), outputDates, series.MetaAttributes);
        }

        #region build calendar/value mapping

        /// <summary>
        /// The growing result list is passed to GetObservationValue as the pairs converted so far,
        /// which is why the entries are sorted before conversion.
        /// </summary>
        public IReadOnlyCollection<(int calendarIndex, ObservationValue value)> ConvertToObservations(
            IEnumerable<ForecastObservation> forecasts,
            SeriesCalendar outputCalendar,
            ObservationValueCollection observations,
            ForecastDateMethod dateMethod,
            ForecastValueMethod valueMethod)
        {
            var result = new List<(int calendarIndex, ObservationValue value)>();

            if (dateMethod == ForecastDateMethod.PointInTime)
            {
                // Dates are sorted as plain strings with the default comparer, so this order
                // follows time order only when the date text sorts that way.
                foreach (var forecastObservation in forecasts.OrderBy(x => x.ObservationDate))
                {
                    var pit = new PointInTime(forecastObservation.ObservationDate, CultureInfo.InvariantCulture);
                    var calendarIndex = pit.GetCalendarIndex(outputCalendar, false);
                    var value = GetObservationValue(calendarIndex, forecastObservation.Value, forecastObservation.ChangeSinceDate, valueMethod, outputCalendar, observations, result);
                    result.Add((calendarIndex, value));
                }
            }
            else
            {
                // Relative offsets count from the last non-missing input observation. With no such
                // value, the result is empty and Convert returns the series unchanged.
                if (TryGetIndexOfLastValidValue(observations, out var baseIndex))
                {
                    var baseTime = outputCalendar.GetTimeFromIndex(baseIndex);

                    // ObservationDate holds an integer period offset here; int.Parse throws
                    // FormatException on any other text.
                    foreach (var forecastObservation in forecasts.OrderBy(x => x.ObservationDate, StringNumericComparer.Default))
                    {
                        var offset = int.Parse(forecastObservation.ObservationDate, CultureInfo.InvariantCulture);
                        var calendarIndex = GetRelativeObservationIndex(baseTime, offset, outputCalendar, dateMethod);
                        var value = GetObservationValue(calendarIndex, forecastObservation.Value, forecastObservation.ChangeSinceDate, valueMethod, outputCalendar, observations, result);
                        result.Add((calendarIndex, value));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Shifts the base date by a count of years, quarters, months or weeks and maps the result
        /// onto the calendar. Example: RelativeQuarterly with offset 2 adds 6 months.
        /// </summary>
        public static int GetRelativeObservationIndex(DateTime baseDate, int relativeDate, SeriesCalendar outputCalendar, ForecastDateMethod dateMethod)
        {
            DateTime targetDate;

            switch (dateMethod)
            {
                case ForecastDateMethod.RelativeYearly:
                    targetDate = baseDate.AddYears(relativeDate);
                    break;
                case ForecastDateMethod.RelativeQuarterly:
                    targetDate = baseDate.AddMonths(relativeDate * 3);
                    break;
                case ForecastDateMethod.RelativeMonthly:
                    // AddMonths clamps to the end of a shorter month, so a base of 31 January plus
                    // 1 month gives the last day of February; quarterly and yearly shifts behave
                    // the same way.
                    targetDate = baseDate.AddMonths(relativeDate);
                    break;
                case ForecastDateMethod.RelativeWeekly:
                    targetDate = baseDate.AddDays(relativeDate * 7);
                    break;
                default:
                    // PointInTime is handled by the caller; any method without a relative meaning is
                    // rejected.
                    throw new ArgumentOutOfRangeException(nameof(dateMethod));
            }

            return outputCalendar.GetIndexFromTime(targetDate);
        }

        /// <summary>
        /// Scans backward from the last position to StartIndex. Example: positions 3 to 6 with 6
        /// missing and 5 present returns true and 5. An empty or all-missing collection returns
        /// false and -1.
        /// </summary>
        public static bool TryGetIndexOfLastValidValue(ObservationValueCollection observations, out int baseIndex)
        {
            baseIndex = observations.StartIndex + observations.Count - 1;

            while (baseIndex >= observations.StartIndex)
            {
                if (!observations[baseIndex].IsMissing)
                {
                    return true;
                }

                baseIndex--;
            }

            baseIndex = -1;

            return false;
        }

        /// <summary>
        /// Finds where a change without an explicit base date starts. That is the latest present
        /// observation before index, a pair lying between that observation and index, or, beyond
        /// the observations, the last pair built. Returns -1 when nothing is found.
        /// </summary>
        public static int GetPreviousValueIndex(int index, ObservationValueCollection observations, IReadOnlyCollection<(int calendarIndex, ObservationValue value)> forecasts)
        {
            // Example: observations at 0 to 9 and a pair at 10. Index 10 scans back to 9 and finds
            // no pair strictly between 9 and 10, so it returns 9. Index 11 takes the else branch
            // and gets 10.
            if (forecasts.Count == 0 || index <= observations.StartIndex + observations.Count)
            {
                var result = -1;

                for (var scan = index - 1; scan >= 0; scan--)
                {
                    var value = observations[scan];
                    if (!value.IsMissing)
                    {
                        result = scan;

                        if (forecasts.Count == 0)
                        {
                            break;
                        }

                        // LastOrDefault yields 0 when no pair lies strictly between, and 0 then
                        // means keep the observation.
                        var previousForecastCalendarIndex = forecasts.Select(x => x.calendarIndex).LastOrDefault(x => x > result && x < index);

                        result = previousForecastCalendarIndex == 0 ? result : previousForecastCalendarIndex;

                        break;
                    }
                }

                return result;
            }
            else
            {
                return forecasts.Select(x => x.calendarIndex).Last();
            }
        }

        /// <summary>
        /// Calculates a new value based on the current ValueMethod method and the current state of the observations.
        /// </summary>
        /// <param name="index">The calendar index of the value to calculate.</param>
        /// <param name="value">Forecasted value to assign to the index.</param>
        /// <param name="changeSinceDate">Forecasted date to calculate change from.</param>
        /// <param name="valueMethod">Forecasted value calculation method.</param>
        /// <param name="calendar">Calendar of output series.</param>
        /// <param name="observations">Current known observation values in the input series.</param>
        /// <param name="forecasts">Current forecasted values that have been converted.</param>
        /// <returns>The calculated value based on the combination of parameters.</returns>
        private ObservationValue GetObservationValue(int index, double value, PointInTime changeSinceDate, ForecastValueMethod valueMethod, SeriesCalendar calendar, ObservationValueCollection observations, IReadOnlyCollection<(int calendarIndex, ObservationValue value)> forecasts)
        {
            switch (valueMethod)
            {
                case ForecastValueMethod.AbsoluteValue:
                    return new ObservationValue(value, ObservationProperties.Forecast);
                case ForecastValueMethod.AbsoluteChange:

                    // When no base date is given, it comes from GetPreviousValueIndex. A result of
                    // -1 leaves the date unset, and the method then returns Missing.
                    if (changeSinceDate == null || changeSinceDate.IsEmpty)
                    {
                        var previousValueCalendarIndex = GetPreviousValueIndex(index, observations, forecasts);
                        if (previousValueCalendarIndex >= 0)
                        {
                            changeSinceDate = new PointInTime(calendar.GetTimeFromIndex(previousValueCalendarIndex));
                        }
                    }

                    return changeSinceDate != null && !changeSinceDate.IsEmpty
                        ? GetRelativeValue(changeSinceDate, calendar, observations, forecasts) + new ObservationValue(value, ObservationProperties.Forecast)
                        : ObservationValue.Missing;
                case ForecastValueMethod.RelativeChange:

                    if (changeSinceDate == null || changeSinceDate.IsEmpty)
                    {
                        var previousValueCalendarIndex = GetPreviousValueIndex(index, observations, forecasts);
                        if (previousValueCalendarIndex >= 0)
                        {
                            changeSinceDate = new PointInTime(calendar.GetTimeFromIndex(previousValueCalendarIndex));
                        }
                    }

                    if (changeSinceDate != null && !changeSinceDate.IsEmpty)
                    {
                        var originalValue = GetRelativeValue(changeSinceDate, calendar, observations, forecasts);
                        // Example: a base of 200 and a forecast of 5 give 200 + 200 * 5 / 100 =
                        // 210, whereas AbsoluteChange would give 205.
                        return originalValue + originalValue * new ObservationValue(value, ObservationProperties.Forecast) / ForecastConverter.OneHundred;
                    }

                    return ObservationValue.Missing;
                default:
                    throw new ArgumentOutOfRangeException(nameof(valueMethod));
            }
        }

        /// <summary>
        /// Reads the base value at the given date from both the input observation and any pair
        /// already built at that index.
        /// </summary>
        private ObservationValue GetRelativeValue(PointInTime changeSinceDate, SeriesCalendar calendar, ObservationValueCollection observations, IEnumerable<(int calendarIndex, ObservationValue value)> forecasts)
        {
            var relativeValueIndex = changeSinceDate.GetCalendarIndex(calendar, false);

            var relativeValue = observations[relativeValueIndex];

            // When no pair matches, FirstOrDefault yields the default tuple, which is recognised
            // by index 0 with a default value and mapped to Missing. A real pair at index 0 with a
            // default value is treated the same way.
            var forecastedRelativeValue = forecasts.FirstOrDefault(x => x.calendarIndex == relativeValueIndex).calendarIndex == 0 &&
                                          forecasts.FirstOrDefault(x => x.calendarIndex == relativeValueIndex).value == default
                ? ObservationValue.Missing
                : forecasts.FirstOrDefault(x => x.calendarIndex == relativeValueIndex).value;

            // Favor forecast over known value.
            if (m_forecast.PreferForecasts)
            {
                return forecastedRelativeValue.IsMissing ? relativeValue : forecastedRelativeValue;
            }

            // Favor known value over forecast.
            return relativeValue.IsMissing ? forecastedRelativeValue : relativeValue;
        }

        #endregion
    }
}
