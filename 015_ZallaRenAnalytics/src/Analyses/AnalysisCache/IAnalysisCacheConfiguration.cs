namespace ZallaRen.Analytics.Analyses.AnalysisCache;

/// <summary>
/// Configuration for the <see cref="AnalysisResultCache"/>.
/// </summary>
public interface IAnalysisCacheConfiguration
{
    /// <summary>
    /// Gets the maximum size of the cache in bytes.
    /// </summary>
    int MaxCacheSize { get; }

    /// <summary>
    /// Gets the directory the cached files are stored in.
    /// </summary>
    string BaseDirectory { get; }

    /// <summary>
    /// Gets a value indicating whether the cache is enabled.
    /// </summary>
    bool IsEnabled { get; }
}
