/*
 * Asynchronous contract that runs programs for watchlist items, either for a batch of action and
 * item pairs or for one pair.
 */
using ZallaRen.WpfClient.Modules.Watchlist.Service;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.ToastNotifications
{
    public interface IExecuteProgramHandler
    {
        Task RunPrograms(IReadOnlyCollection<(WatchlistAlertActions Action, IWatchlistItem Item)> actionsList);

        Task RunProgram(WatchlistAlertActions actions, IWatchlistItem item);
    }
}
