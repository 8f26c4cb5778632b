namespace ZallaRen.Common.Enums;

/// <summary>Used for specifying the arrow style when drawing</summary>
public enum ArrowStyle
{
  /// <summary>
  /// Where arrows consist of lines only
  /// </summary>
  Arrow,

  /// <summary>
  /// Where the arrows are filled
  /// </summary>
  FilledArrow,

  /// <summary>
  /// A diamond shaped arrow.
  /// </summary>
  Diamond,
}
