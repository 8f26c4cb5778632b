/*
 * Resolves a link to a location in the entity tree, switches to an activity and asks the tree to
 * expand to that location. Open awaits the lookup without returning to the calling context. A
 * failed lookup is reported to the user and ends the action. A null result ends it silently.
 * Otherwise it counts the use, returns to the foreground scheduler, activates the activity and
 * then publishes the expand event.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.EntityLocations;
using ZallaRen.Utilities.Async;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Actions
{
    public sealed class BrowseToLocationMriAction : IMriAction
    {
        private readonly ILogger m_logger;
        private readonly IUsageCounter m_usageCounter;
        private readonly IActivityManager m_activityManager;
        private readonly IEventAggregator m_eventAggregator;
        private readonly IActivity m_activity;
        private readonly IForeground m_foreground;
        private readonly ITreeNodeLocationLoader m_treeNodeLocation;
        private readonly IErrorSink m_errorSink;

        public BrowseToLocationMriAction(ILogger logger, IUsageCounter usageCounter, IActivityManager activityManager, IEventAggregator eventAggregator, IActivity activity, IForeground foreground, ITreeNodeLocationLoader treeNodeLocation, IErrorSink errorSink)
        {
            m_errorSink = errorSink;
            m_activity = activity;
            m_foreground = foreground;
            m_eventAggregator = eventAggregator;
            m_activityManager = activityManager;
            m_usageCounter = usageCounter;
            m_logger = logger;
            m_treeNodeLocation = treeNodeLocation;
        }

        public async Task Open(Mri link)
        {
            TreePathDefinition location;
            try
            {
                // The single link is wrapped in a one-item sequence for the resolver, and one
                // result is taken from it. ConfigureAwait(false) means the code after this may run
                // off the caller's thread.
                location = await m_treeNodeLocation.ResolveTreePath(link.Yield(), CachePreference.DownloadIfExpired)
                    .Single()
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Lookup failures stop here, so nothing is counted, activated or published.
                m_errorSink.ReportUserError(e, "Unable to retrieve location for link");

                return;
            }

            m_logger.LogDebug($"Executing browse to location for link={link}");

            // A null location means there is nothing to browse to, and the use is not counted.
            if (location == null)
            {
                return;
            }

            m_usageCounter.Increment("MainApp.ActionLink.BrowseToLocation");

            ExpandTreeEvent expandTreeEvent = m_eventAggregator.GetEvent<ExpandTreeEvent>();

            // This moves back onto the foreground scheduler, because the awaited lookup may have
            // resumed elsewhere and the activity manager and event are used below.
            await m_foreground.TaskScheduler;

            m_activityManager.Activate(m_activity);
            // The event is published only after the activity is active.
            expandTreeEvent.Publish(new ExpandTreePayload(location));
        }
    }
}
