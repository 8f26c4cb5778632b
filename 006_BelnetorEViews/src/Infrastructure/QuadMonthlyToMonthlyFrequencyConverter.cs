/*
 * Expands a quad-monthly series to monthly by building a monthly calendar and delegating the value
 * mapping to the injected PulseToHigherFrequencyConverter. A series of any other frequency is
 * returned unchanged, as the same instance.
 */
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.FrequencyConversion;
using ZallaRen.Utilities;

namespace Belnetor.EViews.Infrastructure
{
    public sealed class QuadMonthlyToMonthlyFrequencyConverter : IQuadMonthlyToMonthlyFrequencyConverter
    {
        private readonly PulseToHigherFrequencyConverter m_converter;

        public QuadMonthlyToMonthlyFrequencyConverter(PulseToHigherFrequencyConverter converter)
        {
            m_converter = converter;
        }

        Series IQuadMonthlyToMonthlyFrequencyConverter.Convert(Series series)
        {
            ArgumentNullExceptionEx.ThrowIfNull(series, nameof(series));

            SeriesCalendar calendar = series.Calendar;
            if (calendar.Frequency != SeriesCalendarFrequency.QuadMonthly)
            {
                return series;
            }

            // The start date, day mask and start index are kept, and the count is multiplied by
            // four. Example: 3 quad-monthly periods become 12 monthly ones.
            var newCalendar = new SeriesCalendar(
                SeriesCalendarFrequency.Monthly, calendar.DayMask, calendar.StartDate, calendar.StartIndex, calendar.Count * 4);

            return m_converter.Convert(series, newCalendar);
        }
    }
}
