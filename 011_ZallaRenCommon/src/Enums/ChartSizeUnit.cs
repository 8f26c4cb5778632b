namespace ZallaRen.Common.Enums;

/// <summary>
/// Unit in which to express chart size.
/// </summary>
public enum ChartSizeUnit
{
  /// <summary>
  /// Implicit values follow declaration order, so reordering the members changes stored values.
  /// </summary>
  Pixel,
  Millimeter,
  Inch
}
