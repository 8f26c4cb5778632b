namespace ZallaRen.Common.Collections;

/// <summary>
/// Stored as integers, so changing the numbers alters how saved settings are read back.
/// </summary>
public enum TrellisSide
{
  /// <summary>
  /// Displays trellis to the right of the chart
  /// </summary>
  Right = 0,

  /// <summary>
  /// Displays trellis below the chart
  /// </summary>
  Bottom = 1
}
