namespace ZallaRen.Common.Enums;

/// <summary>
/// Allows time axis to prevent showing minute levels, only showing priority levels day and above.
/// </summary>
public enum TimeAxisMinimumDetail
{
  /// <summary>
  /// Shows detail down to day. Label mixing might occur.
  /// </summary>
  Day,

  /// <summary>
  /// Don't show granular day labels, only show months and years.
  /// </summary>
  Month,

  /// <summary>
  /// Don't show granular day and month labels, only show years.
  /// </summary>
  Year,
}
