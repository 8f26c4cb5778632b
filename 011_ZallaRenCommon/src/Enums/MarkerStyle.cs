namespace ZallaRen.Common.Enums;

/// <summary>
/// Corresponds to the different marker styles supported.
/// </summary>
public enum MarkerStyle
{
  /// <summary>
  /// Stored as integers, so keep the explicit values stable.
  /// </summary>
  Square = 0,
  Circle = 1,
  Triangle = 2,
  Asterisk = 3,
  Star = 4,
  Rhomb = 5
}
