/*
 * Opens the edit dialog for a single watchlist item from its WatchlistItemDetails; the method
 * returns void, so it gives no result back to the caller.
 */
using ZallaRen.Common;

using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using System.Windows;
using ZallaRen.WpfClient.Modules.WatchlistActivity.ViewModels;
using ZallaRen.WpfClient.Modules.Watchlist.Service;
using static ZallaRen.WpfClient.Modules.Watchlist.Service.WatchlistService;
using Prism.Commands;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IEditWatchlistItemController
    {
        void ShowDialog(WatchlistItemDetails details);
    }
}
