/*
 * Normalizes an optional PointInTime for a calendar. A null value, or one that does not work with
 * ordinals when the calendar frequency is zero, becomes PointInTime.Empty.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries;

public static class PointInTimeExtensions
{
    public static PointInTime EmptyIfNullOrInvalid(this PointInTime? value, SeriesCalendar calendar) =>
        value switch
        {
            _ when value == null => PointInTime.Empty,
            _ when calendar.Frequency == 0 && !value.WorksWithOrdinal => PointInTime.Empty,
            _ => value
        };
}
