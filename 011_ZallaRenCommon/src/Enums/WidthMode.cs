namespace ZallaRen.Common.Enums;

/// <summary>
/// Represents the width mode of a control.
/// </summary>
public enum WidthMode
{
  /// <summary>
  /// The content controls its own width.
  /// </summary>
  Auto,

  /// <summary>
  /// The content takes the full width.
  /// </summary>
  Fill,

  /// <summary>
  /// The content has a custom width.
  /// </summary>
  Custom,

  /// <summary>
  /// The content takes the standard chart width of the publish profile's width.
  /// </summary>
  StandardizeChartWidth
}
