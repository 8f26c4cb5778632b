using System;
using System.Linq;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
    /// <summary>
    /// Keeps the start page's list of alerted watchlist items in step with the watchlists: each
    /// time a watchlist's items change, its items are handed to the internal alerts again.
    /// </summary>
    public sealed class WatchlistAlertActionsController
    {
        private readonly IInternalWatchlistAlertsHandler m_alerts;

        public WatchlistAlertActionsController(WatchlistSource watchlistSource, IInternalWatchlistAlertsHandler alerts)
        {
            m_alerts = alerts;
            Subscribe(watchlistSource);
        }

        private async void Subscribe(WatchlistSource watchlistSource)
        {
            try
            {
                foreach (var watchlist in await watchlistSource.Items.Value.ConfigureAwait(false))
                {
                    watchlist.ListChanged += (sender, e) => Update((IWatchlist)sender);
                    Update(watchlist);
                }
                m_alerts.Activate();
            }
            catch (Exception e)
            {
                DebugOutput.WriteExceptionInformation(e);
            }
        }

        private async void Update(IWatchlist watchlist)
        {
            try
            {
                var items = await watchlist.LoadItems(false).ConfigureAwait(false);
                await m_alerts.ReplaceItems(items.Select(i => i.Id).ToList(), watchlist.Id).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DebugOutput.WriteExceptionInformation(e);
            }
        }
    }
}
