namespace ZallaRen.Common.Entities;

/// <summary>
/// Sets how the calendar combines several series: over the full span, where all series have data
/// (the intersection), or where any series has data (the union).
/// </summary>
public enum SeriesCalendarMergeMode
{
  /// <summary>
  /// The calendar behaves as usual and covers the full calendar,
  /// as if all the series had data points all over.
  /// </summary>
  FullCalendar = 0,

  /// <summary>
  /// The calendar generates entries only where there is an observation in all the series.
  /// </summary>
  AvailableInAll = 1,

  /// <summary>
  /// The calendar generates entries whereever there is at at least one data point in one of the series.
  /// </summary>
  AvailableInAny = 2,

  /// <summary>
  /// The calendars are not merged: the requested day mask is kept and no period is skipped.
  /// </summary>
  None = 3,
}
