/*
 * Contract that shows one notification call for a read-only list of watchlist items.
 */
using ZallaRen.WpfClient.Modules.Watchlist.Service;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.ToastNotifications
{
    public interface IShowToastNotification
    {
        void Show(IReadOnlyList<IWatchlistItem> items);
    }
}
