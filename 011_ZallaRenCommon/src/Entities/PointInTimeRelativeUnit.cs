namespace ZallaRen.Common.Entities;

/// <summary>
/// A unit used by <see cref="PointInTime.Relative"/>
/// </summary>
public enum PointInTimeRelativeUnit
{
  /// <summary>
  /// The relativity is in terms of observations.
  /// Inactive observations are ignored.
  /// </summary>
  Observation = 0,

  /// <summary>
  /// The relativity is in terms of years.
  /// Covers inactive observations.
  /// </summary>
  Year = 1,

  /// <summary>
  /// The relativity is in terms of quarters.
  /// Covers inactive observations.
  /// </summary>
  Quarter = 2,

  /// <summary>
  /// The relativity is in terms of months.
  /// Covers inactive observations.
  /// </summary>
  Month = 3,

  /// <summary>
  /// The relativity is in terms of weeks.
  /// Covers inactive observations.
  /// </summary>
  Week = 4,

  /// <summary>
  /// The relativity is in terms of days.
  /// Covers inactive observations.
  /// </summary>
  Day = 5,

  /// <summary>
  /// The relativity is calculated in terms of the original frequency of the series.
  /// This means that if the series is quarterly and is a second-differenced of a monthly series,
  /// every 5th point will result in a relative point at -1.
  /// The reason is that there is no way to represent monthly points in a quarterly series.
  /// </summary>
  OriginalFrequency = 6,
}
