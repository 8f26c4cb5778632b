/*
 * Asynchronously loads a read-only list of primer items, where each item pairs region and variable
 * strings with a WatchlistEntityData.
 */
using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.Watchlist;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IWatchlistPrimerConfiguration
    {
        Task<IReadOnlyList<IWatchlistPrimerItem>> LoadItems();
    }

    public interface IWatchlistPrimerItem
    {
        string Region { get; }
        string Variable { get; }
        WatchlistEntityData Entity { get; }
    }
}
