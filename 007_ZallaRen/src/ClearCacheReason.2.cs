namespace ZallaRen;

/// <summary>
///     Clear cache.
/// </summary>
public enum ClearCacheReason : int
{
    /// <summary>
    ///     Clear entire cache.
    /// </summary>
    Full = 0,

    /// <summary>
    ///     Clear cache for document refresh.
    /// </summary>
    DocumentRefresh = 1,

    /// <summary>
    ///     Clear cache "without meta-refresh".
    /// </summary>
    NoMeta = 2,
}
