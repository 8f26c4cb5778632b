namespace ZallaRen.FileStorage;

/// <summary>
/// Implicit values follow declaration order, so reordering the members changes stored values.
/// </summary>
public enum StorageGroup
{
  /// <summary>
  /// Names the group a stored item belongs to.
  /// </summary>
  File,
  TimeRange,
  StyleSheet,
  Function,
  CalculatedSeries,
  Configuration,
  SearchFilter,
  SearchFilterGroups,
  Macro,
  Watchlist,
  Lists,
  Templates,

  /// <summary>
  /// Should only be used for public assets. (objects managed by the data editor, available outside of the system)
  /// </summary>
  PublishedAssets,

  /// <summary>
  /// The directories of the in-house central database's calculated series; each directory holds
  /// the series of one series prefix.
  /// </summary>
  IHCentralDatabase,

  /// <summary>
  /// The directories that chart resources (one-chart published assets) are saved to.
  /// </summary>
  ChartResource,
}
