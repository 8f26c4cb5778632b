/*
 * Lists the user's watchlist storage directories once, on first use, and wraps each one that is
 * not a recycle bin in a WatchlistService. Every service shares this source's storage, metadata
 * loader and clock. Items holds the listing task rather than the list, so every reader after the
 * first awaits the same task and gets the same watchlists or the same failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Watchlist;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
    /// <summary>
    /// The watchlists of this user: one per directory of the Watchlist storage group, listed once
    /// when first asked for.
    /// </summary>
    public sealed class WatchlistSource
    {
        private readonly IStorageRepository m_storage;
        private readonly IWatchlistSeriesMetadataLoader m_metadataLoader;
        private readonly IClock m_clock;

        public WatchlistSource(IStorageRepository storage, IWatchlistSeriesMetadataLoader metadataLoader, IClock clock)
        {
            m_storage = storage;
            m_metadataLoader = metadataLoader;
            m_clock = clock;
            // Lazy runs Load on the first read of Items.Value, not here, so building this source
            // does no storage access.
            Items = new Lazy<Task<IReadOnlyList<IWatchlist>>>(Load);
        }

        public Lazy<Task<IReadOnlyList<IWatchlist>>> Items { get; }

        private async Task<IReadOnlyList<IWatchlist>> Load()
        {
            // Because the resulting task is kept, directories created or removed after this first
            // listing are not seen by this instance.
            var directories = await m_storage.ListDirectories(StorageGroup.Watchlist, CachePreference.DownloadIfExpired).ConfigureAwait(false);
            return directories
                .Where(d => !d.IsRecycleBin)
                .Select(d => (IWatchlist)new WatchlistService(d, m_storage, m_metadataLoader, m_clock))
                .ToList();
        }
    }
}
