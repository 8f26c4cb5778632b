namespace ZallaRen.Common.Enums;

/// <summary>
/// Axis title placements
/// </summary>
public enum AxisTitleLocation
{
  /// <summary>
  /// Title above the axis, aligned to the axis start (left edge).
  /// </summary>
  Outside,

  /// <summary>
  /// Title above the plot area, centered horizontally.
  /// </summary>
  AboveCentered,

  /// <summary>
  /// Title above the plot area, aligned to the axis start (left edge).
  /// </summary>
  AboveInside,
}
