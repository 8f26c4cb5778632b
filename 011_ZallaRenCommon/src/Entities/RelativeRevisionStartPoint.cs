namespace ZallaRen.Common.Entities;

/// <summary>
/// A unit used by <see cref="RelativeRevisionPointInTime"/> and <see cref="RelativeRevisionCurveOffset"/>
/// </summary>
public enum RelativeRevisionStartPoint
{
  /// <summary>
  /// The relative measurement is in terms of the current time.
  /// For instance: -2 means two hours before right now.
  /// </summary>
  Now = 0,

  /// <summary>
  /// The time is relative to a doc's publication date
  /// For instance -2 means 2 hours before the doc was published, which might in some cases be, for instance, 2020
  /// </summary>
  Doc = 1,
}
