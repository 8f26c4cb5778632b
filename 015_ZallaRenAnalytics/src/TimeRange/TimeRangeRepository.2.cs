/*
 * Stores time-range collections through the storage repository and caches the time-range directory
 * listing. The listing is loaded lazily on first request and shared by later callers. A
 * configuration reload from the optional reset manager drops the cache, so the next request lists
 * again. Loading reads a file as a TimeRangeCollection; saving serialises one to XML bytes and
 * writes them.
 */
using ZallaRen.Communication;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Unity;

using ZallaRen.FileStorage;

namespace ZallaRen.Analytics.TimeRange;

public sealed class TimeRangeRepository : ITimeRangeRepository
{
    public TimeRangeRepository(IStorageRepository storageRepository)
    {
        m_storageRepository = storageRepository;
        // Reset must run here so the lazy listing is never null when GetDirectories is first
        // called.
        Reset();
    }

    [OptionalDependency]
    public IResetManager? ResetManager
    {
        get
        {
            return m_resetManager;
        }

        // Unhooks the old manager before hooking the new one, so a replaced manager no longer
        // triggers resets and setting the same one twice does not double-subscribe.
        set
        {
            if (m_resetManager != null)
                m_resetManager.ReloadConfiguration -= Reset;

            m_resetManager = value;

            if (m_resetManager != null)
                m_resetManager.ReloadConfiguration += Reset;
        }
    }

    private void Reset(object? sender, EventArgs e)
    {
        Reset();
    }

    private void Reset()
    {
        // Replacing the Lazy discards the cached task; callers already holding the old task keep
        // its result.
        m_directories = new Lazy<Task<IEnumerable<IDirectoryItem>>>(
            LoadDirectories);
    }

    private Task<IEnumerable<IDirectoryItem>> LoadDirectories()
    {
        return m_storageRepository.ListDirectories(
            StorageGroup.TimeRange,
            CachePreference.DownloadIfExpired);
    }

    Task<IEnumerable<IDirectoryItem>> ITimeRangeRepository.GetDirectories()
    {
        return m_directories.Value;
    }

    async Task<TimeRangeCollection?> ITimeRangeRepository.LoadTimeRange(
        Common.Mri path,
        CancellationToken cancellationToken)
    {
        var timeRange = await m_storageRepository.ReadFile<TimeRangeCollection>(
            path,
            CachePreference.DownloadIfExpired,
            cancellationToken)
            .ConfigureAwait(false);

        return timeRange.Data;
    }

    async Task ITimeRangeRepository.Save(
        Common.Mri path,
        TimeRangeCollection timeRange,
        CancellationToken cancellationToken)
    {
        // The XML is built on the thread pool; the caller's token is not passed, so only the write
        // below can be cancelled.
        var document =
            await Task.Factory.StartNew(
                timeRange.SaveToXmlDocument,
                CancellationToken.None,
                TaskCreationOptions.None,
                TaskScheduler.Default)
            .ConfigureAwait(false);

        using var outputStream = new MemoryStream();
        // The writer is disposed before the buffer is read, so all XML is flushed into the stream
        // first.
        using (var writer = XmlWriter.Create(outputStream))
            document.Save(writer);

        await m_storageRepository.WriteFile(
            path,
            outputStream.GetBuffer(),
            (int)outputStream.Length,
            null,
            false,
            cancellationToken)
            .ConfigureAwait(false);
    }

    private readonly IStorageRepository m_storageRepository;
    private Lazy<Task<IEnumerable<IDirectoryItem>>> m_directories = null!;
    private IResetManager? m_resetManager;
}
