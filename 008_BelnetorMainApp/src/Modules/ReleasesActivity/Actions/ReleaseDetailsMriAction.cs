/*
 * Handles an Mri link that names a release: it asks for that release's details to be shown and
 * brings the releases activity forward. The link's unescaped path component is taken as the
 * release's primary name, and no other part of the link is read.
 */
#nullable enable

using System.Threading.Tasks;

using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.CalendarRelease;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using Prism.Events;

using Belnetor.MainApp.Activities;
using ZallaRen.Common;

namespace Belnetor.MainApp.Modules.ReleasesActivity.Actions
{
    public sealed class ReleaseDetailsMriAction : IMriAction
    {
        readonly ILogger m_logger;
        readonly IUsageCounter m_usageCounter;
        readonly IActivityManager m_activityManager;
        readonly IEventAggregator m_eventAggregator;
        readonly IActivity m_activity;

        public ReleaseDetailsMriAction(ILogger logger, IUsageCounter usageCounter, IActivityManager activityManager, IEventAggregator eventAggregator, IActivity activity)
        {
            m_activity = activity;
            m_eventAggregator = eventAggregator;
            m_activityManager = activityManager;
            m_usageCounter = usageCounter;
            m_logger = logger;
        }

        Task IMriAction.Open(Mri link)
        {
            m_logger.LogDebug("Opening a release from Mri link");
            m_usageCounter.Increment("MainApp.Actions.ViewReleaseDetails");
            // The name is stored under the "PrimName" key. The collection is made read-only before
            // it is handed to the event's subscribers.
            var meta = new MetaAttributeCollection { { "PrimName", link.UnescapedPathComponent } };
            meta.MakeReadOnly();
            m_eventAggregator.GetEvent<ShowReleaseDetailsEvent>().Publish(new ShowReleaseEventPayload(meta));
            // Here the event is published before activation, the reverse of the order the
            // view-details commands use.
            m_activityManager.Activate(m_activity);
            // All work is synchronous, so an already-completed task is returned.
            return TaskUtilities.CompletedTrue;
        }
    }
}
