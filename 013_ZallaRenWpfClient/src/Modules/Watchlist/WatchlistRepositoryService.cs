/*
 * Presents each watchlist from WatchlistSource as a repository of folders and items, and routes
 * add, change, move and delete requests to the matching watchlist by id. Loaded item lists are
 * cached per watchlist id, and each mutation reloads the affected watchlist so that
 * GetRepositories, which is synchronous and reads only the cache, shows the change. Folders exist
 * only as item locations or as entries added in memory, so an added folder with no items lasts
 * only as long as this instance. One lock on the item cache guards both the cache and the added
 * folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.Watchlist.Service;

namespace ZallaRen.WpfClient.Modules.Watchlist
{
    /// <summary>
    /// The watchlists of the user as repositories of folders and items, over the watchlists of the
    /// watchlist source. A repository is a watchlist (its id), a folder a location in it.
    /// </summary>
    public sealed class WatchlistRepositoryService : IWatchlistRepositoryService
    {
        private readonly WatchlistSource m_source;
        /// <summary>
        /// Keyed by watchlist Id and replaced whole by Load. It is also the lock object for
        /// m_addedFolders.
        /// </summary>
        private readonly Dictionary<string, IReadOnlyList<IWatchlistItem>> m_items = new Dictionary<string, IReadOnlyList<IWatchlistItem>>();
        /// <summary>
        /// The repository id is kept with each folder because folder paths alone are not tied to
        /// one watchlist.
        /// </summary>
        private readonly HashSet<(string RepositoryId, Mri Folder)> m_addedFolders = new HashSet<(string, Mri)>();
        /// <summary>
        /// Null means inactive. While active it holds one subscription per watchlist, disposed on
        /// deactivation.
        /// </summary>
        private List<IDisposable> m_automaticUpdates;

        public WatchlistRepositoryService(WatchlistSource source)
        {
            m_source = source;
        }

        /// <summary>
        /// The link that opens a watchlist item: the path of its file.
        /// </summary>
        public static Mri GetLink(string id) => new Mri(id);

        public IEnumerable<WatchlistFolderViewModel> GetRepositories(DateTimeOffset? now = null)
        {
            // Returns nothing instead of blocking while the watchlist listing is still running, so
            // callers should first await EnsureLoaded or ReloadAsTask.
            if (!m_source.Items.Value.IsCompleted)
            {
                return Array.Empty<WatchlistFolderViewModel>();
            }

            return m_source.Items.Value.Result.Select(watchlist =>
            {
                var path = watchlist.LocationAndShareLevel.Result.Path;
                lock (m_items)
                {
                    // A watchlist whose items have not been loaded yet still appears, with no
                    // items and only its added folders.
                    var items = m_items.TryGetValue(watchlist.Id, out var loaded) ? loaded : Array.Empty<IWatchlistItem>();
                    // The folder list is flat. An item at root/a/b makes a child named b directly
                    // under the root, beside root/a, and no intermediate nodes are built. The root
                    // path itself and null locations are excluded so root items are not listed
                    // twice.
                    var folders = items.Select(i => i.LocationPath)
                        .Concat(m_addedFolders.Where(f => f.RepositoryId == watchlist.Id).Select(f => f.Folder))
                        .Where(f => f != null && f != path)
                        .Distinct();
                    return new WatchlistFolderViewModel(watchlist.Id, watchlist.Title, path,
                        items.Where(i => i.LocationPath == path).ToList(),
                        folders.Select(f => new WatchlistFolderViewModel(watchlist.Id, f.FileOrFolderName(), f, items.Where(i => i.LocationPath == f).ToList(), Array.Empty<WatchlistFolderViewModel>())).ToList());
                }
            }).ToList();
        }

        /// <summary>
        /// Not a no-op when already loaded: it reloads every watchlist's items with forceRefresh
        /// false.
        /// </summary>
        public Task EnsureLoaded() => Load(false);

        public async Task<IEnumerable<(Mri Directory, Mri Location, Mri Document)>> LoadDocumentsForRelease(string release)
        {
            var documents = new List<(Mri Directory, Mri Location, Mri Document)>();
            // Watchlists are queried one after another, and each result is tagged with the path of
            // the watchlist it came from.
            foreach (var watchlist in await m_source.Items.Value.ConfigureAwait(false))
            {
                var directory = (await watchlist.LocationAndShareLevel.ConfigureAwait(false)).Path;
                documents.AddRange((await watchlist.FindItemsForRelease(release).ConfigureAwait(false)).Select(i => (directory, i.LocationPath, i.DocumentPath)));
            }
            return documents;
        }

        /// <summary>
        /// The task is discarded, so a failed reload is not reported to the caller.
        /// </summary>
        public void Reload() => _ = ReloadAsTask();

        public Task ReloadAsTask() => Load(true);

        public async Task<IList<Mri>> AddItems(string repoId, IEnumerable<WatchlistEntityData> items)
        {
            var paths = new List<Mri>();
            foreach (var data in items)
            {
                // Items are added one at a time, and each add reloads its watchlist. If one add
                // fails, the earlier ones stay added and the exception propagates.
                paths.Add(await AddItem(repoId, data).ConfigureAwait(false));
            }
            return paths;
        }

        public async Task<Mri> AddItem(string repoId, WatchlistEntityData data)
        {
            var watchlist = await Find(repoId).ConfigureAwait(false);
            var item = await watchlist.AddItem(data.DocumentPath, data.Location, data.MonitoredSeries, data.Comment, data.RelatedDocuments, data.AlertOnUpdated, data.DayInterval).ConfigureAwait(false);
            // Refreshes the cached items so the next GetRepositories shows the new item.
            await Load(watchlist, false).ConfigureAwait(false);
            return GetLink(item.Id);
        }

        /// <summary>
        /// Adds a copy of an item of any watchlist to the given folder of this one.
        /// </summary>
        public async Task AddItem(string repoId, string itemId, Mri directory)
        {
            // The source watchlist is found through the cache. First throws
            // InvalidOperationException when no loaded watchlist holds the id.
            var details = await LoadWatchlistItemDetails(await FindRepositoryOf(itemId).ConfigureAwait(false), itemId).ConfigureAwait(false);
            await AddItem(repoId, ToData(details, directory)).ConfigureAwait(false);
        }

        public void AddFolder(string repoId, Mri folderPath)
        {
            lock (m_items)
            {
                // A folder already present is ignored by the set. The folder stays until it is
                // deleted or this instance is dropped.
                m_addedFolders.Add((repoId, folderPath));
            }
        }

        public async Task MoveItems(string sourceRepositoryId, string targetRepositoryId, IEnumerable<(string Id, Mri DestinationFolderPath)> items)
        {
            var source = await Find(sourceRepositoryId).ConfigureAwait(false);
            foreach (var (id, destination) in items)
            {
                // Within one watchlist the item is moved in place. Across watchlists it is copied
                // and then deleted, so a failed copy leaves the original where it was.
                if (sourceRepositoryId == targetRepositoryId)
                {
                    await source.MoveItem(id, destination).ConfigureAwait(false);
                }
                else
                {
                    await AddItem(targetRepositoryId, ToData(await source.LoadItemDetails(id).ConfigureAwait(false), destination)).ConfigureAwait(false);
                    await source.DeleteItem(id).ConfigureAwait(false);
                }
            }
            // Only the source is reloaded here, because AddItem already reloaded the target after
            // each copy.
            await Load(source, false).ConfigureAwait(false);
        }

        public async Task<Mri> UpdateItem(string repoId, string itemId, WatchlistEntityData data)
        {
            var watchlist = await Find(repoId).ConfigureAwait(false);
            var item = await watchlist.ChangeItem(itemId, data.DocumentPath, data.Location, data.MonitoredSeries, data.Comment, data.RelatedDocuments, data.AlertOnUpdated, data.DayInterval).ConfigureAwait(false);
            await Load(watchlist, false).ConfigureAwait(false);
            return GetLink(item.Id);
        }

        public async Task DeleteItems(string repoId, IEnumerable<string> itemIds)
        {
            var watchlist = await Find(repoId).ConfigureAwait(false);
            foreach (var id in itemIds)
            {
                await watchlist.DeleteItem(id).ConfigureAwait(false);
            }
            await Load(watchlist, false).ConfigureAwait(false);
        }

        /// <summary>
        /// A folder goes with the items in it and below it.
        /// </summary>
        public async void DeleteFolders(string repositoryId, IEnumerable<Mri> folders)
        {
            var watchlist = await Find(repositoryId).ConfigureAwait(false);
            var deleted = folders.ToList();
            var items = await watchlist.LoadItems(false).ConfigureAwait(false);
            await DeleteItems(repositoryId, items.Where(i => deleted.Any(f => f.IsParentOfOrSame(i.LocationPath))).Select(i => i.Id).ToList()).ConfigureAwait(false);
            lock (m_items)
            {
                // Added folders nested under a deleted folder are dropped too, but only within
                // this repository.
                m_addedFolders.RemoveWhere(f => f.RepositoryId == repositoryId && deleted.Any(d => d.IsParentOfOrSame(f.Folder)));
            }
        }

        public async Task<IWatchlistItemDetails> LoadWatchlistItemDetails(string repoId, string itemId) =>
            await (await Find(repoId).ConfigureAwait(false)).LoadItemDetails(itemId).ConfigureAwait(false);

        /// <summary>
        /// While active, the watchlists update themselves from the server.
        /// </summary>
        public async void SetActive(bool isActive)
        {
            if (!isActive)
            {
                m_automaticUpdates?.ForEach(u => u.Dispose());
                m_automaticUpdates = null;
                return;
            }

            // Activating twice keeps the existing subscriptions instead of adding a second set.
            if (m_automaticUpdates == null)
            {
                m_automaticUpdates = new List<IDisposable>();
                // The list is created before the await, so a second call made while the listing is
                // pending also sees it as non-null and skips.
                foreach (var watchlist in await m_source.Items.Value.ConfigureAwait(true))
                {
                    m_automaticUpdates.Add(watchlist.EnableAutomaticUpdates());
                }
            }
        }

        private static WatchlistEntityData ToData(IWatchlistItemDetails details, Mri location) =>
            new WatchlistEntityData(details.DocumentPath, location, details.MonitoredSeriesNames, details.Comment, details.RelatedDocumentPaths, details.AlertOnUpdated, details.DayInterval);

        /// <summary>
        /// An unknown id throws KeyNotFoundException rather than returning null.
        /// </summary>
        private async Task<IWatchlist> Find(string repoId) =>
            (await m_source.Items.Value.ConfigureAwait(false)).FirstOrDefault(w => w.Id == repoId)
            ?? throw new KeyNotFoundException("No watchlist " + repoId);

        private async Task<string> FindRepositoryOf(string itemId)
        {
            await EnsureLoaded().ConfigureAwait(false);
            lock (m_items)
            {
                return m_items.First(w => w.Value.Any(i => i.Id == itemId)).Key;
            }
        }

        private async Task Load(bool forceRefresh)
        {
            foreach (var watchlist in await m_source.Items.Value.ConfigureAwait(false))
            {
                await Load(watchlist, forceRefresh).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The new list replaces the cached one under the lock, so GetRepositories never sees a
        /// partly updated list.
        /// </summary>
        private async Task Load(IWatchlist watchlist, bool forceRefresh)
        {
            var items = await watchlist.LoadItems(forceRefresh).ConfigureAwait(false);
            lock (m_items)
            {
                m_items[watchlist.Id] = items;
            }
        }
    }
}
