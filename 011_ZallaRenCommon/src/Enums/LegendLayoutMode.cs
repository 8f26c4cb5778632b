namespace ZallaRen.Common.Enums;

/// <summary>
/// Legend layout modes.
/// </summary>
public enum LegendLayoutMode
{
  /// <summary>
  /// The legend will use as many columns as it fits. Chart type dependant.
  /// </summary>
  MultipleColumns,

  /// <summary>
  /// The legend will use one column.
  /// </summary>
  OneColumn,

  /// <summary>
  /// The legend will flow values, as many columns as it fits, chart type dependant.
  /// </summary>
  Flow
}
