using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.Json;

using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.AnalysisCache;

/// <summary>
/// Cache to store a completed analysis result.
/// </summary>
/// <remarks>
/// This cache is designed to be used where many instances overlap, e.g. Excel software unit perspective: Global chart
/// that references other parts of the workbook. If software units are closed the memory cache is cleared therefore a
/// disk cache is used to improve performance.
/// </remarks>
public sealed class AnalysisResultCache
{
    private readonly string m_directoryPath;
    private readonly int m_maxSize;
    private readonly IFileAccessor m_fileAccessor;
    private readonly ILogger m_logger;
    private readonly IUsageCounter m_usageCounter;
    private readonly IClock m_clock;
    private readonly IErrorSink m_errorSink;

    /// <summary>
    /// Counts concurrent ScavengeFiles calls, updated only through Interlocked; any value above 1
    /// means another scavenge already runs.
    /// </summary>
    private int m_scavengeInProgress;
    /// <summary>
    /// Volatile because a background StoreItemCore can set it after a write-access failure while
    /// other threads are reading it.
    /// </summary>
    private volatile bool m_isDisabled;

    private IResetManager? m_resetManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="AnalysisResultCache"/> class.
    /// </summary>
    /// <param name="fileAccessor">Accessor for file system access.</param>
    /// <param name="settingsRepository">Configuration given from settings.</param>
    /// <param name="logger">Logger for informative messages and debugging messages.</param>
    /// <param name="usageCounter">Usage counter for logging stats.</param>
    /// <param name="clock">The clock.</param>
    /// <param name="errorSink">Error sink for unrecoverable errors.</param>
    public AnalysisResultCache(IFileAccessor fileAccessor, ISettingsRepository settingsRepository, ILogger logger, IUsageCounter usageCounter, IClock clock, IErrorSink errorSink)
    {
        m_fileAccessor = fileAccessor;
        m_logger = logger;
        m_usageCounter = usageCounter;
        m_clock = clock;
        m_errorSink = errorSink;

        // Blocks on the settings load, so construction waits until the configuration is available.
        var configuration = settingsRepository.Load<IAnalysisCacheConfiguration>().Result;
        m_directoryPath = configuration.BaseDirectory;
        m_maxSize = configuration.MaxCacheSize;
        // A cache disabled by configuration turns every public method into a no-op.
        m_isDisabled = !configuration.IsEnabled;
    }

    /// <summary>
    /// Gets or sets the reset manager to handle events to clear cache.
    /// </summary>
    [global::Unity.OptionalDependency]
    public IResetManager? ResetManager
    {
        get => m_resetManager;
        set
        {
            // Unsubscribe from the previous manager before switching, so an old manager can no
            // longer clear this cache and does not keep it alive.
            if (m_resetManager is not null)
            {
                m_resetManager.ClearCachedData -= OnClearCache;
            }

            m_resetManager = value;
            if (m_resetManager is not null)
            {
                m_resetManager.ClearCachedData += OnClearCache;
            }
        }
    }

    /// <summary>
    /// Stores the specified item in the cache.
    /// </summary>
    /// <typeparam name="T">Type of object to save.</typeparam>
    /// <param name="key">Key to identify cached item.</param>
    /// <param name="item">Item to cache.</param>
    /// <returns>Task that completes when item has been cached.</returns>
    public Task StoreItem<T>(string key, T item)
    {
        // A disabled cache reports the store as complete without touching the disk.
        if (m_isDisabled)
        {
            return Task.CompletedTask;
        }

        // Serialization and file writing run on the thread pool; the returned task never faults
        // because StoreItemCore catches every exception.
        return Task.Run(() => StoreItemCore(key, item));
    }

    /// <summary>
    /// Tries to find the item in the cache.
    /// </summary>
    /// <typeparam name="T">Type of item.</typeparam>
    /// <param name="key">Key that identifies item.</param>
    /// <param name="value">The item if found.</param>
    /// <returns>True if item was found in cache, false otherwise.</returns>
#pragma warning disable RS0026 // Some indigestion about the count of generics here.
#pragma warning disable RS0027 // Some indigestion about the count of generics here.

    public bool TryGetItem<T>(string key, [NotNullWhen(true)] out T? value)
        where T : class
#pragma warning restore RS0027
#pragma warning restore RS0026
    {
        value = default;

        if (m_isDisabled)
        {
            return false;
        }

        // The key is used directly as a file name under the cache directory, so it must be a valid
        // relative path.
        var filePath = GetFilePath(key);

        // The existence check is only a shortcut; the file can still vanish before Open, which the
        // FileNotFoundException handler covers.
        if (!m_fileAccessor.Exists(filePath))
        {
            return false;
        }

        try
        {
            using var stream = m_fileAccessor.Open(filePath, true, true);

            // JSON "null" in the file deserializes to null and is reported as a miss rather than a
            // hit.
            value = JsonSerializer.Deserialize<T>(stream, JsonSerializerOptions.Default);

            if (value is null)
            {
                return false;
            }

            m_logger.LogDebug($"Loaded from cache: {key}");
            m_usageCounter.Increment("Framework.Analysis.AnalysisCache.Read");
            return true;
        }
        catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
        {
        }
        catch (InvalidCastException)
        {
            // The object we have read from cache was not as expected, e.g. caching an Excel spec used to be an opaque spec but is now a charting
            // spec. In this case we should ignore the cache and re-run the calculation.
        }
        catch (Exception ex)
        {
            // Unreadable or corrupt files are logged and treated as a miss, so the caller
            // recalculates instead of failing.
            m_logger.LogWarning(ex, $"Failed to read analysis cache file {filePath}");
        }

        return false;
    }

    /// <summary>
    /// Mark the item with the given key as having been used. This will keep it in the cache.
    /// </summary>
    /// <param name="key">Key to identify cached item.</param>
    public void MarkItemUsed(string key)
    {
        if (m_isDisabled)
        {
            return;
        }

        var filePath = GetFilePath(key);

        try
        {
            // LRU order comes from the file's last access time, so this timestamp decides which
            // files ScavengeCache deletes first.
            m_fileAccessor.SetLastAccessTime(filePath, m_clock.Now);
        }
        catch (FileNotFoundException ex)
        {
            m_logger.LogWarning(ex, $"Not updating last access as cache file not found {filePath}");
        }
        catch (Exception ex)
        {
            m_logger.LogWarning(ex, $"Could not update last access time for file {filePath}");
            m_usageCounter.IncrementError("AnalysisResultCache.FailedToUpdateLastAccessTime");
        }
    }

    /// <summary>
    /// Clears the cache.
    /// </summary>
    public void ClearCache()
    {
        if (m_isDisabled)
        {
            return;
        }

        try
        {
            // Removes the whole directory; a concurrent StoreItemCore then hits
            // DirectoryNotFoundException, which it ignores.
            m_fileAccessor.DeleteDirectory(m_directoryPath, true);
        }
        catch (DirectoryNotFoundException)
        {
        }
        catch (Exception ex)
        {
            m_logger.LogWarning(ex, $"Could not delete cache directory {m_directoryPath}");
            m_usageCounter.IncrementError("AnalysisResultCache.FailedToClearCache");
        }
    }

    /// <summary>
    /// Removes the least recently used files form the file system until the directory is smaller than the cache size.
    /// </summary>
    /// <returns><see cref="Task"/> representing the asynchronous scavenge operation.</returns>
    public async Task ScavengeFiles()
    {
        // If the increment returns a value above 1, another scavenge already runs, so undo our
        // increment and leave; only the caller that saw 1 scavenges and decrements in finally.
        if (Interlocked.Increment(ref m_scavengeInProgress) > 1)
        {
            m_logger.LogDebug("Skipping scavenging since it is already in progress");
            Interlocked.Decrement(ref m_scavengeInProgress);
            return;
        }

        try
        {
            // The fields are passed as arguments so the static ScavengeCache can also be used on
            // its own with any directory.
            await Task.Run(() => ScavengeCache(m_maxSize, m_directoryPath, m_fileAccessor, m_logger)).ConfigureAwait(false);
        }
        catch (DirectoryNotFoundException ex)
        {
            m_logger.LogDebug(ex, "Could not scavenge analysis cache.");
        }
        catch (Exception ex) // Ignore all errors.
        {
            m_logger.LogWarning(ex, "Could not scavenge analysis cache.");
        }
        finally
        {
            Interlocked.Decrement(ref m_scavengeInProgress);
        }
    }

    /// <summary>
    /// Removes the least recently used files form the file system until the directory is smaller than the cache size.
    /// </summary>
    /// <param name="maxSize">The maximum size in bytes.</param>
    /// <param name="directory">The directory to scavenge.</param>
    /// <param name="fileAccessor">The file system accessor.</param>
    /// <param name="logger">Logger for informative messages and debugging messages.</param>
    /// <returns>The number of bytes deleted and the current size of the directory after scavenging.</returns>
    public static (long Deleted, long Current) ScavengeCache(int maxSize, string directory, IFileAccessor fileAccessor, ILogger logger)
    {
        long totalSize = 0;
        IFileItemInformation[] fileListing;

        try
        {
            fileListing = fileAccessor.EnumerateFileInformation(directory).ToArray();
            // The sum is a long, so many files are summed without overflow even though maxSize is
            // an int.
            totalSize = fileListing.Sum(f => f.Size);
        }
        catch (DirectoryNotFoundException ex)
        {
            logger.LogDebug(ex, "Error listing cached calculated files");
            return (0, 0);
        }
        catch (Exception ex)
        {
            logger.LogWarning(ex, "Error listing cached calculated files");
            return (0, 0);
        }

        // Below the limit nothing is deleted. For example, 900 bytes with a limit of 1000 returns
        // (0, 900).
        if (totalSize < maxSize)
        {
            return (0, totalSize);
        }

        // Oldest last access comes first, so the least recently used files are deleted first.
        Array.Sort(
            fileListing,
            static (a, b) => DateTime.Compare(a.LastAccessTime, b.LastAccessTime));

        long deleted = 0;
        foreach (var file in fileListing)
        {
            try
            {
                // A failed delete is logged and still counted as freed, so the loop cannot stall
                // on a locked file, but the reported sizes can then be lower than the real disk
                // use.
                fileAccessor.DeleteFile(file.FullName);
            }
            catch (Exception ex)
            {
                logger.LogWarning(ex, $"Could not delete cached file {file.FullName}");
            }

            totalSize -= file.Size;
            deleted += file.Size;

            // Stops as soon as the total drops below the limit. For example, with a limit of 1000
            // and files of 400, 300 and 500 bytes in age order, deleting the 400-byte file leaves
            // 800 and the loop stops, returning (400, 800).
            if (totalSize < maxSize)
            {
                break;
            }
        }

        return (deleted, totalSize);
    }

    private void StoreItemCore<T>(string key, T item)
    {
        var filePath = GetFilePath(key);

        try
        {
            // The file is overwritten if it exists, so storing the same key twice keeps only the
            // latest item.
            using var stream = m_fileAccessor.Create(filePath, true, true);

            JsonSerializer.Serialize(stream, item, JsonSerializerOptions.Default);
            // Flushes before logging the write so that a successful write is on disk before it is
            // counted.
            m_fileAccessor.Flush(stream, true);

            m_logger.LogDebug($"Stored in cache: {key}");
            m_usageCounter.Increment("Framework.Analysis.AnalysisCache.Write");
        }
        catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
        {
            // Ignore errors when deleting the cache directory concurrently.
        }
        catch (UnauthorizedAccessException ex)
        {
            // If we get this error we should stop caching altogether as it is likely repeated
            m_errorSink.ReportError(ex, "Write access required for analysis cache.");
            // Disables the cache for the rest of this instance's lifetime, because later writes to
            // the same directory would fail the same way.
            m_isDisabled = true;
        }
        catch (Exception ex)
        {
            m_errorSink.ReportWarning(ex, $"Failed to create analysis cache file {filePath}");
        }
    }

    private void OnClearCache(object? sender, DataEventArgs<ClearCacheReason> e)
    {
        // Only the ExcelClose reason deletes the disk cache; other reasons leave it in place.
        if (e.Data == ClearCacheReason.ExcelClose)
        {
            ClearCache();
        }
    }

    private string GetFilePath(string key)
    {
        return Path.Combine(m_directoryPath, key);
    }
}
