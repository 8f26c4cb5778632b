/*
 * Extends a series backwards or forwards onto an output calendar; both methods take a range and an
 * expected count and return observations.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.SeriesExtender
{
    public interface ISeriesExtender
    {
        ObservationValueCollection Backcast(Series series, SeriesCalendar outputCalendar, ObservationValueCollection range, int expectedCount);
        ObservationValueCollection Forecast(Series series, SeriesCalendar outputCalendar, ObservationValueCollection range, int expectedCount);
    }
}
