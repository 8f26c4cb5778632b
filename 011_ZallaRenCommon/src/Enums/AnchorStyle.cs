namespace ZallaRen.Common.Enums;

/// <summary>
/// Stored as integers, so keep the explicit values stable.
/// </summary>
public enum AnchorStyle
{
  /// <summary>
  /// No anchor is drawn.
  /// </summary>
  None = 0,

  Circle = 1,

  Ellipse = 2,

  Rectangle = 3,
}
