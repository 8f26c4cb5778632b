namespace ZallaRen.Common.Enums;

/// <summary>Used for specifying line end in arrow.</summary>
public enum LineEndStyle
{
  /// <summary>
  /// Where there is no end
  /// </summary>
  None,

  /// <summary>
  /// Where the line ends in an arrow
  /// </summary>
  Arrow,

  /// <summary>
  /// Where the line ends in a filled arrow
  /// </summary>
  FilledArrow,

  /// <summary>
  /// Where the line ends in a diamond
  /// </summary>
  Diamond,
}
