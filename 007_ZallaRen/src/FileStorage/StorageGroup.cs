namespace ZallaRen.FileStorage;

/// <summary>
/// Defines the behavior strategy enacted for any given class of files that
/// shall be stored in the application data directory.
/// </summary>
public enum StorageGroup
{
    /// <summary>
    /// File = 0 is the default value; reordering the members renumbers the rest.
    /// </summary>
    File = 0,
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
    Templates
}
