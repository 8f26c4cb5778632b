/*
 * Converts a series to a given output calendar.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries
{
    public interface ISeriesConverter
    {
        Series Convert(Series series, SeriesCalendar outputCalendar);
    }
}
