/*
 * Shows a toast notification for a list of watchlist items.
 */
using System.Collections.Generic;

using ZallaRen.WpfClient.Modules.Watchlist.Service;

namespace ZallaRen.WpfClient.Modules.Watchlist
{
    public interface IShowToastNotification
    {
        void Show(IReadOnlyList<IWatchlistItem> items);
    }
}
