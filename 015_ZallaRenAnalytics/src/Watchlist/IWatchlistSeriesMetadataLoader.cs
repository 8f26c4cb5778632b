/*
 * Loads watchlist metadata for series names as a sequence of tasks, each awaitable on its own.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Watchlist;

public interface IWatchlistSeriesMetadataLoader
{
    IEnumerable<Task<WatchlistSeriesMetadata>> LoadSeriesData(IEnumerable<string> series);
}
