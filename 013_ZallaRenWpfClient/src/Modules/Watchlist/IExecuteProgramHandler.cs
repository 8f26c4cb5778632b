/*
 * Runs programs for watchlist alerts asynchronously, either for one actions-and-item pair or for a
 * batch of such pairs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using ZallaRen.WpfClient.Modules.Watchlist.Service;

namespace ZallaRen.WpfClient.Modules.Watchlist
{
    public interface IExecuteProgramHandler
    {
        Task RunPrograms(IReadOnlyCollection<(WatchlistAlertActions actions, IWatchlistItem item)> actionsList);
        Task RunProgram(
            WatchlistAlertActions actions, IWatchlistItem item);
    }
}
