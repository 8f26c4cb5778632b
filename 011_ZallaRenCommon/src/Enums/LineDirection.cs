namespace ZallaRen.Common.Enums;

/// <summary>
/// Direction of a line, between two anchor points.
/// </summary>
public enum LineDirection
{
  /// <summary>
  /// From upper left, in a southeasterly direction.
  /// </summary>
  Southeast,

  /// <summary>
  /// From upper right, in a southwesterly direction.
  /// </summary>
  Southwest,

  /// <summary>
  /// From lower left, in a northeasterly direction.
  /// </summary>
  Northeast,

  /// <summary>
  /// From lower right, in a northwesterly direction.
  /// </summary>
  Northwest
}
