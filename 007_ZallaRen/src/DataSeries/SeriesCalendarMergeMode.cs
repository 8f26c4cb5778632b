namespace ZallaRen.DataSeries;

/// <summary>
/// Specifies the operation to perform when merging the calendars
/// of two or more time series.
/// </summary>
public enum SeriesCalendarMergeMode
{
    /// <summary>
    /// Return a fully-defined calendar where no actual series
    /// participate in the merge operation. The source calendar
    /// is used as a template.
    /// </summary>
    FullCalendar,

    /// <summary>
    /// Return a calendar where every source series has an available
    /// observation within the bounds of the calendar.
    /// </summary>
    AvailableInAll,

    /// <summary>
    /// Return a calendar where any source series has an available
    /// observation within the bounds of the calendar.
    /// </summary>
    AvailableInAny
}
