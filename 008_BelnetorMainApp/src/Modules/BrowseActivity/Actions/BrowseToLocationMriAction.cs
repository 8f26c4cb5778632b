/*
 * Handles an Mri link by resolving its tree location and showing it in the browse activity. The
 * link is resolved through the tree node location loader, and a failure is reported to the user
 * and ends the action. When a location is found, usage is counted. Then, on the foreground
 * dispatcher, the activity is activated and an expand-tree event carrying the location is
 * published.
 */
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.EntityLocations;
using ZallaRen.Communication.Entity;
using ZallaRen.FileStorage;
using ZallaRen.Logging;
using ZallaRen.Utilities;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Activities;
using Prism.Events;
using ZallaRen.Common;
using ZallaRen.Common.Logging;

namespace Belnetor.MainApp.Modules.BrowseActivity.Actions
{
    public sealed class BrowseToLocationMriAction: IMriAction
    {
        private readonly ILogger m_logger;
        private readonly IUsageCounter m_usageCounter;
        private readonly IActivityManager m_activityManager;
        private readonly IEventAggregator m_eventAggregator;
        private readonly IActivity m_activity;
        private readonly IForeground m_foreground;
        private readonly ITreeNodeLocationLoader m_treeNodeLocation;
        private readonly IErrorSink m_errorSink;

        public BrowseToLocationMriAction(ILogger logger, IUsageCounter usageCounter, IActivityManager activityManager, 
            IEventAggregator eventAggregator, IActivity activity, IForeground foreground,
            ITreeNodeLocationLoader treeNodeLocation, IErrorSink errorSink)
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
            TreePathDefinition? root;
            try
            {
                // ResolveTreePath yields one task per link, and Single takes the task for this one
                // link. An exception from Single or from awaiting the task lands in the catch
                // below.
                root = await m_treeNodeLocation.ResolveTreePath(link.Yield(), CachePreference.DownloadIfExpired).Single().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                m_errorSink.ReportUserError(exception, "Unable to retrieve location for link");
                return;
            }

            // Logged after resolution, so a link without a location still appears in the debug
            // log.
            m_logger.LogDebugFormat("Executing browse to location for link={0}", link);

            // A null path ends the action with no user message and no usage count.
            if (root == null)
            {
                return;
            }

            m_usageCounter.Increment("MainApp.ActionLink.BrowseToLocation");
            
            // The event is looked up before switching threads. Activation and publishing run
            // together in one foreground callback, with the activity activated before the expand
            // request is published.
            var expandEvent = m_eventAggregator.GetEvent<ExpandTreeEvent>();
            m_foreground.BeginInvoke(() =>
            {
                m_activityManager.Activate(m_activity);
                expandEvent.Publish(new ExpandTreePayload(root));
            });
        }
    }
}
