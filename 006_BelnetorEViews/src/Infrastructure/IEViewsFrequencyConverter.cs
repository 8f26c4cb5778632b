/*
 * Converts between EViews frequency text and SeriesCalendarFrequency with a Weekdays mask, in both
 * directions.
 */
using ZallaRen.Common.Entities;

namespace Belnetor.EViews.Infrastructure
{
    public interface IEViewsFrequencyConverter
    {
        string ConvertToEViewsFormat(SeriesCalendarFrequency frequency, Weekdays dayMask);

        SeriesCalendarFrequency ConvertFromEViewsFormat(string value, out Weekdays dayMask);
    }
}
