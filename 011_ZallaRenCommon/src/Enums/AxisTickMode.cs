namespace ZallaRen.Common.Enums;

/// <summary>
/// Possible wiskers modes.
/// </summary>
public enum AxisTickMode
{
  /// <summary>
  /// Disable the wiskers for the given axis, or all axes.
  /// </summary>
  None = 0,

  /// <summary>
  /// Show wiskers down inside the plot area.
  /// </summary>
  Inside = 1,

  /// <summary>
  /// Show wiskers out from the plot area.
  /// </summary>
  Outside = 2,

  /// <summary>
  /// Show wiskers at both the inside and outside of the plot area.
  /// </summary>
  Cross = 3
}
