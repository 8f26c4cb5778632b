namespace ZallaRen.Common.Enums;

/// <summary>
/// Sync scale modes.
/// </summary>
public enum SyncScaleMode
{
  /// <summary>
  /// Don't sync scales.
  /// </summary>
  None,

  /// <summary>
  /// Sync just order of magnitude of the heights (scales) of grid lines.
  /// </summary>
  Grid,

  /// <summary>
  /// Sync the min/max values of each axis.
  /// </summary>
  Values
}
