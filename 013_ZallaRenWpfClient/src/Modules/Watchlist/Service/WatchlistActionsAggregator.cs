using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
    /// <summary>
    /// Runs the alert actions of the watchlist items: whenever a watchlist's items change, each
    /// alerted item whose data was updated since the last time it was acted on gets its actions
    /// (a Windows notification for all such items together, then the programs to run). The lists
    /// change on their own only while automatic updates are on, which the activity manager turns on
    /// (IWatchlistRepositoryService.SetActive) when any alert actions are stored.
    /// </summary>
    public sealed class WatchlistActionsAggregator
    {
        private readonly IAlertActionsRepository m_actionsRepository;
        private readonly IActionsAggregatorSettings m_settings;
        private readonly IShowToastNotification m_toastNotification;
        private readonly IExecuteProgramHandler m_executeProgramHandler;

        public WatchlistActionsAggregator(WatchlistSource watchlistSource, IAlertActionsRepository actionsRepository, IActionsAggregatorSettings settings,
            IShowToastNotification toastNotification, IExecuteProgramHandler executeProgramHandler)
        {
            m_actionsRepository = actionsRepository;
            m_settings = settings;
            m_toastNotification = toastNotification;
            m_executeProgramHandler = executeProgramHandler;
            Subscribe(watchlistSource);
        }

        private async void Subscribe(WatchlistSource watchlistSource)
        {
            try
            {
                foreach (var watchlist in await watchlistSource.Items.Value.ConfigureAwait(false))
                {
                    watchlist.ListChanged += (sender, e) => _ = HandleListChanged((IWatchlist)sender);
                    await HandleListChanged(watchlist).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                DebugOutput.WriteExceptionInformation(e);
            }
        }

        public async Task HandleListChanged(IWatchlist watchlist)
        {
            var alerts = new List<(WatchlistAlertActions Actions, IWatchlistItem Item)>();
            foreach (var item in await watchlist.LoadItems(false).ConfigureAwait(false))
            {
                if (!item.IsAlerted || item.DataLastUpdated is not { } updated)
                {
                    continue;
                }

                lock (m_settings)
                {
                    if (m_settings.LastDataUpdated.TryGetValue(item.Id, out var actedOn) && actedOn >= updated)
                    {
                        continue;
                    }
                    m_settings.LastDataUpdated[item.Id] = updated;
                }

                var actions = await m_actionsRepository.LoadActions(item.Id).ConfigureAwait(false);
                if (actions != null)
                {
                    alerts.Add((actions, item));
                }
            }

            var notified = alerts.Where(a => a.Actions.WindowsNotification).Select(a => a.Item).ToList();
            if (notified.Count > 0)
            {
                m_toastNotification.Show(notified);
            }

            var programs = alerts.Where(a => a.Actions.ExecuteProgram).ToList();
            if (programs.Count > 0)
            {
                await m_executeProgramHandler.RunPrograms(programs).ConfigureAwait(false);
            }
        }
    }
}
