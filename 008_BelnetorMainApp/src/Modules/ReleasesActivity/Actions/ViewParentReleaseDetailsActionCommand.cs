/*
 * Offers a "View release" action that opens the details of a parent release in the releases
 * activity. Initialize stores the metadata that identifies the release and returns the same
 * instance for chaining. Execute activates the activity, counts the use and publishes
 * ShowReleaseDetailsEvent with that metadata and a true flag. That flag is the only difference in
 * the published payload from the plain view-details command, which passes false.
 */
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.CalendarRelease;
using ZallaRen.UsageStatistics;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.ReleasesActivity.Actions
{
    public sealed class ViewParentReleaseDetailsActionCommand : IActionCommand
    {
        readonly IActivity m_activity;
        readonly IActivityManager m_activityManager;
        readonly IUsageCounter m_usageCounter;
        readonly ILogger m_logger;
        readonly IEventAggregator m_eventAggregator;
        /// <summary>
        /// Set only by Initialize. If Execute runs before it, the payload carries a null
        /// collection.
        /// </summary>
        MetaAttributeCollection m_metaCollection;

        public ViewParentReleaseDetailsActionCommand(ILogger logger, IActivityManager activityManager, IActivity activity, 
                    IUsageCounter usageCounter, IEventAggregator eventAggregator) 
        {
            m_logger = logger;
            m_activityManager = activityManager;
            m_activity = activity;
            m_usageCounter = usageCounter;
            m_eventAggregator = eventAggregator;
        }
        
        public IActionCommand Initialize(MetaAttributeCollection metaCollection)
        {
            m_metaCollection = metaCollection;
            return this;
        }

        public string ActionText => "View release";

        public string ActionDescription => "View release details";

        public string GroupId => "releases";

        public int Importance => 1;

        public bool SupportCreateNew => false;

        public void Execute(ActionTarget target)
        {
            m_logger.LogDebug("User selected View details on a parent Release");
            // The activity is activated first, then the usage is counted, then the event is
            // published.
            m_activityManager.Activate(m_activity);
            m_usageCounter.Increment("MainApp.Actions.ViewParentReleaseDetails");
            m_eventAggregator.GetEvent<ShowReleaseDetailsEvent>().Publish(new ShowReleaseEventPayload(m_metaCollection, true));
        }

        public bool CanExecute(ActionTarget target)
        {
            // Always available, whatever the target.
            return true;
        }

        /// <summary>
        /// Highlight calls go to the activity manager for the owning activity; the target is
        /// ignored.
        /// </summary>
        public void BeginHighlight(ActionTarget target)
        {
            m_activityManager.BeginHighlight(m_activity);
        }

        public void EndHighlight()
        {
            m_activityManager.EndHighlight(m_activity);
        }
    }
}
