namespace ZallaRen.Common.Enums;

/// <summary>
/// Represents unit scaling mode for the vertical axis.
/// </summary>
public enum ChartScaleMode
{
  /// <summary>
  /// Implicit values follow declaration order, so reordering the members changes stored values.
  /// </summary>
  Automatic,
  None,
  Thousands,
  Millions,
  Billions,
  Trillions,

  /// <summary>
  /// Values are shown times 100.
  /// </summary>
  Percent
}
