/*
 * One watchlist backed by a storage directory. Its items are watchlist files found in that
 * directory and all its subfolders, and each file's path is the item id. LoadItems reads every
 * file and its series metadata, then caches the results in m_items under m_lock. Writes, moves and
 * deletes update that cache only when it already exists, then raise ListChanged. A
 * reference-counted timer reloads from the server while any holder of EnableAutomaticUpdates has
 * not disposed it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Analytics.Watchlist;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
    /// <summary>
    /// One watchlist: a directory of the Watchlist storage group whose items are watchlist files
    /// (their folders are the item locations). Each file holds the item's configuration and the
    /// document it watches; the state of its monitored series (last data update, next release,
    /// releases, discontinued) is loaded from the series metadata whenever the items load.
    /// </summary>
    public sealed class WatchlistService : IWatchlist
    {
        /// <summary>
        /// How often the items are reloaded while automatic updates are on.
        /// </summary>
        private static readonly TimeSpan AutomaticUpdateInterval = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Element that stores the watched document's path inside the item file's XML, beside the
        /// configuration elements.
        /// </summary>
        private static readonly XName DocumentPathElementName = WatchlistUtilities.XmlNamespace + "DocumentPath";

        private readonly IDirectoryItem m_directory;
        private readonly IStorageRepository m_storage;
        private readonly IWatchlistSeriesMetadataLoader m_metadataLoader;
        private readonly IClock m_clock;
        private readonly object m_lock = new object();
        /// <summary>
        /// Null until the first LoadItems; keyed by item id, which is the file path.
        /// </summary>
        private Dictionary<string, WatchlistItemDetails> m_items;
        private Timer m_updateTimer;
        /// <summary>
        /// Number of undisposed EnableAutomaticUpdates handles; the timer exists only while this is
        /// above zero.
        /// </summary>
        private int m_automaticUpdateUsers;

        public WatchlistService(IDirectoryItem directory, IStorageRepository storage, IWatchlistSeriesMetadataLoader metadataLoader, IClock clock)
        {
            m_directory = directory;
            m_storage = storage;
            m_metadataLoader = metadataLoader;
            m_clock = clock;
        }

        public event EventHandler<EventArgs> ListChanged;

        public string Id => m_directory.Id;

        public string Title => m_directory.Description;

        /// <summary>
        /// A directory with no share level counts as private.
        /// </summary>
        public Task<(Mri Path, ShareLevel ShareLevel)> LocationAndShareLevel =>
            Task.FromResult((m_directory.Path, m_directory.ShareLevel ?? ShareLevel.Private));

        public async Task<IReadOnlyList<IWatchlistItem>> LoadItems(bool forceRefresh)
        {
            lock (m_lock)
            {
                // The cache check and the copy run under the lock. The load itself runs outside
                // it, so two callers that find no cache may both load, and the later result
                // replaces the cache.
                if (!forceRefresh && m_items != null)
                {
                    return m_items.Values.ToList();
                }
            }

            // A forced refresh bypasses the storage cache; otherwise cached files are used unless
            // they have expired.
            var cachePreference = forceRefresh ? CachePreference.AvoidCache : CachePreference.DownloadIfExpired;
            var files = await ListItemFiles(m_directory.Path, cachePreference).ConfigureAwait(false);
            // All item files load in parallel, each fetching its own series metadata.
            var items = await Task.WhenAll(files.Select(f => LoadItem(f, cachePreference))).ConfigureAwait(false);
            lock (m_lock)
            {
                m_items = items.ToDictionary(i => i.Id);
            }
            return items;
        }

        public async Task<IWatchlistItemDetails> LoadItemDetails(string itemId)
        {
            // Ensures the cache is filled. An unknown id then throws KeyNotFoundException instead
            // of returning null.
            await LoadItems(false).ConfigureAwait(false);
            lock (m_lock)
            {
                return m_items.TryGetValue(itemId, out var item) ? item : throw new KeyNotFoundException("No watchlist item " + itemId);
            }
        }

        public async Task<bool> DeleteItem(string id)
        {
            var path = new Mri(id);
            // A file that no longer exists gives false, and no ListChanged is raised.
            if (!await m_storage.Exists(path, CancellationToken.None).ConfigureAwait(false))
            {
                return false;
            }

            await m_storage.Delete(path, CancellationToken.None).ConfigureAwait(false);
            lock (m_lock)
            {
                m_items?.Remove(id);
            }
            OnListChanged();
            return true;
        }

        public Task<IWatchlistItem> AddItem(Mri documentPath, Mri location, IReadOnlyList<string> monitoredSeries, string comment, IReadOnlyList<ResourceLink> relatedDocuments, bool alertOnUpdated, int dayInterval)
        {
            // With no location, the item goes into the watchlist's own directory. The name is a
            // new GUID in "N" format, which is 32 hex digits with no hyphens, plus the watchlist
            // extension.
            var path = (location ?? m_directory.Path).Combine(Guid.NewGuid().ToString("N") + WellKnownFileExtensions.Watchlist);
            return WriteItem(path, documentPath, monitoredSeries, comment, relatedDocuments, alertOnUpdated, dayInterval);
        }

        public async Task<IWatchlistItem> MoveItem(string itemId, Mri location)
        {
            var source = new Mri(itemId);
            // The file keeps its name and only changes folder. The id changes too, since it is the
            // path, so the cache entry is removed under the old id and added under the new one.
            var target = location.Combine(source.FileNameWithoutExtension + WellKnownFileExtensions.Watchlist);
            await m_storage.Move(source, target, false, false, CachePreference.AvoidCache, CancellationToken.None).ConfigureAwait(false);
            // The moved file is reread past the cache, so the returned item carries its new path
            // and file data.
            var item = await LoadItem(await m_storage.ReadFileItem(target, CachePreference.AvoidCache, CancellationToken.None).ConfigureAwait(false), CachePreference.AvoidCache).ConfigureAwait(false);
            lock (m_lock)
            {
                m_items?.Remove(itemId);
                m_items?.Add(item.Id, item);
            }
            OnListChanged();
            return item;
        }

        public Task<IWatchlistItem> ChangeItem(string itemId, Mri documentPath, Mri location, IReadOnlyList<string> monitoredSeries, string comment, IReadOnlyList<ResourceLink> relatedDocuments, bool alertOnUpdated, int dayInterval)
        {
            var path = new Mri(itemId);
            // With no location, or one equal to the current parent folder, the file is overwritten
            // where it is.
            if (location != null && location != path.ParentPath())
            {
                // A new location moves the item: the old file goes once the new one is written.
                return WriteItem(location.Combine(path.FileNameWithoutExtension + WellKnownFileExtensions.Watchlist), documentPath, monitoredSeries, comment, relatedDocuments, alertOnUpdated, dayInterval)
                    .ContinueWith(async t =>
                    {
                        // The old file is deleted after the new one has been written, and the new
                        // item is returned. The write and the delete each raise ListChanged.
                        await DeleteItem(itemId).ConfigureAwait(false);
                        return t.Result;
                    }, TaskScheduler.Default).Unwrap();
            }

            return WriteItem(path, documentPath, monitoredSeries, comment, relatedDocuments, alertOnUpdated, dayInterval);
        }

        public async Task<IReadOnlyList<IWatchlistItem>> FindItemsForRelease(string releaseName)
        {
            var items = await LoadItems(false).ConfigureAwait(false);
            // Release names are compared case-insensitively against the releases gathered from the
            // item's series metadata.
            return items.Where(i => i.MonitoredReleases.Contains(releaseName, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>
        /// While any caller holds automatic updates, the items are reloaded from the server every
        /// few minutes and the list raises ListChanged.
        /// </summary>
        public IDisposable EnableAutomaticUpdates()
        {
            lock (m_lock)
            {
                // Only the first holder creates the timer. The timer first fires one interval
                // after creation, then every interval after that.
                if (m_automaticUpdateUsers++ == 0)
                {
                    m_updateTimer = new Timer(_ => Refresh(), null, AutomaticUpdateInterval, AutomaticUpdateInterval);
                }
            }

            return new AutomaticUpdates(this);
        }

        private async void Refresh()
        {
            try
            {
                // The reload ignores the storage cache. Because this runs as async void from the
                // timer, any failure is only logged.
                await LoadItems(true).ConfigureAwait(false);
                OnListChanged();
            }
            catch (Exception e)
            {
                ZallaRen.Utilities.DebugOutput.WriteExceptionInformation(e);
            }
        }

        private void DisableAutomaticUpdates()
        {
            lock (m_lock)
            {
                // The last holder to dispose stops the timer. For example, with two holders, the
                // first dispose lowers the count to 1 and the timer keeps running; the second
                // lowers it to 0 and disposes the timer.
                if (--m_automaticUpdateUsers == 0)
                {
                    m_updateTimer.Dispose();
                    m_updateTimer = null;
                }
            }
        }

        private void OnListChanged() => ListChanged?.Invoke(this, EventArgs.Empty);

        private async Task<IReadOnlyList<IFileItem>> ListItemFiles(Mri directory, CachePreference cachePreference)
        {
            // Only files whose extension matches the watchlist extension, compared without case,
            // count as items.
            var files = (await m_storage.ListFiles(directory, true, cachePreference, CancellationToken.None).ConfigureAwait(false))
                .Where(f => string.Equals(f.Path.FileExtension, WellKnownFileExtensions.Watchlist, StringComparison.OrdinalIgnoreCase))
                .ToList();
            // Subfolders are searched recursively, and their files are appended after this
            // folder's own files.
            foreach (var folder in await m_storage.ListDirectories(directory, cachePreference).ConfigureAwait(false))
            {
                files.AddRange(await ListItemFiles(folder.Path, cachePreference).ConfigureAwait(false));
            }
            return files;
        }

        private async Task<IWatchlistItem> WriteItem(Mri path, Mri documentPath, IReadOnlyList<string> monitoredSeries, string comment, IReadOnlyList<ResourceLink> relatedDocuments, bool alertOnUpdated, int dayInterval)
        {
            var file = new WatchlistItemFile
            {
                DocumentPath = documentPath,
                Configuration = new WatchlistConfigurationItem
                {
                    MonitoredSeries = monitoredSeries,
                    Comment = comment,
                    RelatedDocuments = relatedDocuments,
                    AlertOnUpdated = alertOnUpdated,
                    DayInterval = dayInterval,
                },
            };
            var root = new XElement(WatchlistUtilities.XmlNamespace + "WatchlistItem");
            file.SaveToXml(root);
            var content = Encoding.UTF8.GetBytes(root.ToString());
            // The storage metadata title is the watched document's file name without extension,
            // and the comment is stored there as well as in the XML.
            await m_storage.WriteFile(path, content, content.Length, new FileMetadata { Title = documentPath.FileNameWithoutExtension, Comment = comment }, true).ConfigureAwait(false);

            // The written file is read back past the cache, so the item's file data, such as last
            // modified, comes from storage.
            var item = await LoadItem(await m_storage.ReadFileItem(path, CachePreference.AvoidCache, CancellationToken.None).ConfigureAwait(false), CachePreference.AvoidCache).ConfigureAwait(false);
            lock (m_lock)
            {
                // When nothing has been loaded yet, the cache stays null, and the next LoadItems
                // reads everything.
                if (m_items != null)
                {
                    m_items[item.Id] = item;
                }
            }
            OnListChanged();
            return item;
        }

        private async Task<WatchlistItemDetails> LoadItem(IFileItem file, CachePreference cachePreference)
        {
            var content = (await m_storage.ReadFile<WatchlistItemFile>(file.Path, cachePreference, CancellationToken.None).ConfigureAwait(false)).Data;
            var configuration = content.Configuration;
            // Empty series names are dropped before metadata is requested, and the item reports
            // this filtered list.
            var monitoredSeries = configuration.MonitoredSeries.Where(s => !string.IsNullOrEmpty(s)).ToList();

            // Series whose metadata comes back as an error are left out of every figure below.
            var metadata = (await Task.WhenAll(m_metadataLoader.LoadSeriesData(monitoredSeries)).ConfigureAwait(false))
                .Where(m => !m.IsError)
                .ToList();
            // Max and Min over nullable dates skip nulls and give null when no series remains. For
            // example, with series updated two and five days ago, DataLastUpdated is two days ago
            // and OldestDataUpdate is five days ago. NextRelease is the earliest next release.
            var updateInfo = new WatchlistUpdateInfo
            {
                DocumentPath = content.DocumentPath?.ToString(),
                DataLastUpdated = metadata.Max(m => m.LastDataUpdate),
                OldestDataUpdate = metadata.Min(m => m.LastDataUpdate),
                NextRelease = metadata.Min(m => m.NextRelease),
                IsAnySeriesDiscontinued = metadata.Any(m => m.IsDiscontinued),
                MonitoredReleases = metadata.Select(m => m.ReleaseName).Where(r => !string.IsNullOrEmpty(r)).Distinct().ToList(),
                AlertOnUpdated = configuration.AlertOnUpdated,
                DayInterval = configuration.DayInterval,
            };

            // An item without a document path counts as Ok. One whose document no longer exists in
            // storage is marked Deleted.
            var documentState = content.DocumentPath == null || await m_storage.Exists(content.DocumentPath, CancellationToken.None).ConfigureAwait(false)
                ? WatchlistItemDocumentState.Ok
                : WatchlistItemDocumentState.Deleted;

            return new WatchlistItemDetails(file, content.DocumentPath, documentState, updateInfo, configuration, monitoredSeries,
                WatchlistUtilities.CalculateIsItemAlerted(updateInfo.DayInterval, m_clock, updateInfo.OldestDataUpdate, updateInfo.AlertOnUpdated));
        }

        /// <summary>
        /// The content of a watchlist item file: the item's configuration and the document that
        /// it watches.
        /// </summary>
        internal sealed class WatchlistItemFile : IXmlLoadSave
        {
            public WatchlistConfigurationItem Configuration { get; set; } = new WatchlistConfigurationItem();

            public Mri DocumentPath { get; set; }

            public void LoadFromXml(XElement document)
            {
                Configuration.LoadFromXml(document);
                // A missing or empty element both give a null path. SaveToXml writes no element
                // for a null path, so a save followed by a load keeps null.
                var documentPath = (string)document.Element(DocumentPathElementName);
                DocumentPath = string.IsNullOrEmpty(documentPath) ? null : new Mri(documentPath);
            }

            public void SaveToXml(XElement document)
            {
                Configuration.SaveToXml(document);
                if (DocumentPath != null)
                {
                    document.Add(new XElement(DocumentPathElementName, DocumentPath.ToString()));
                }
            }
        }

        private sealed class AutomaticUpdates : IDisposable
        {
            private WatchlistService m_owner;

            public AutomaticUpdates(WatchlistService owner) => m_owner = owner;

            public void Dispose()
            {
                // The exchange makes a second Dispose do nothing, so one handle lowers the count
                // only once.
                Interlocked.Exchange(ref m_owner, null)?.DisableAutomaticUpdates();
            }
        }

        /// <summary>
        /// A watchlist item as loaded: its file, its configuration and the state of its monitored
        /// series.
        /// </summary>
        public sealed class WatchlistItemDetails : IWatchlistItemDetails
        {
            public WatchlistItemDetails(IFileItem file, Mri documentPath, WatchlistItemDocumentState documentState, WatchlistUpdateInfo updateInfo,
                WatchlistConfigurationItem configuration, IReadOnlyList<string> monitoredSeries, bool isAlerted)
            {
                // The id is the full file path, which DeleteItem and MoveItem turn back into an
                // Mri, and the location is its parent folder.
                Id = file.Path.ToString();
                LocationPath = file.Path.ParentPath();
                ItemLastModified = file.LastModified;
                // Null when the file has no metadata.
                Author = file.Metadata?.CreatedBy;
                DocumentPath = documentPath;
                DocumentState = documentState;
                DataLastUpdated = updateInfo.DataLastUpdated;
                OldestDataUpdated = updateInfo.OldestDataUpdate;
                NextRelease = updateInfo.NextRelease;
                IsAnySeriesDiscontinued = updateInfo.IsAnySeriesDiscontinued;
                MonitoredReleases = updateInfo.MonitoredReleases;
                AlertOnUpdated = configuration.AlertOnUpdated;
                DayInterval = configuration.DayInterval;
                Comment = configuration.Comment;
                RelatedDocumentPaths = configuration.RelatedDocuments;
                MonitoredSeriesNames = monitoredSeries;
                IsAlerted = isAlerted;
            }

            public string Id { get; }
            public Mri DocumentPath { get; }
            public WatchlistItemDocumentState DocumentState { get; }
            public DateTimeOffset? DataLastUpdated { get; }
            public DateTimeOffset? NextRelease { get; }
            public bool IsAnySeriesDiscontinued { get; }
            public IReadOnlyCollection<string> MonitoredReleases { get; }
            public Mri LocationPath { get; }
            public DateTimeOffset ItemLastModified { get; }
            public DateTimeOffset? OldestDataUpdated { get; }
            public bool IsAlerted { get; }
            public bool AlertOnUpdated { get; }
            /// <summary>
            /// The only settable member. ExecuteProgramHandler sets it when an item's program fails
            /// or starts.
            /// </summary>
            public bool ActionsFailed { get; set; }
            public int DayInterval { get; }
            public string Comment { get; }
            public string Author { get; }
            public IReadOnlyList<ResourceLink> RelatedDocumentPaths { get; }
            public IReadOnlyList<string> MonitoredSeriesNames { get; }
            public Mri Link => WatchlistRepositoryService.GetLink(Id);
        }
    }
}
