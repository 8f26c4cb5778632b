/*
 * Offers a "View details" action that shows the details of the selected release in the releases
 * activity. The release is identified by metadata handed to Initialize, which returns the same
 * instance for chaining, so Initialize must be called before Execute. Execute activates the
 * activity and increments the same usage key as the Mri link route. It then publishes
 * ShowReleaseDetailsEvent with the metadata and a false flag, where the parent-release command
 * passes true.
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
    public sealed class ViewReleaseDetailsActionCommand : IActionCommand
    {
        readonly IActivity m_activity;
        readonly IActivityManager m_activityManager;
        readonly IUsageCounter m_usageCounter;
        readonly ILogger m_logger;
        readonly IEventAggregator m_eventAggregator;
        /// <summary>
        /// Only Initialize assigns this. The command keeps the reference it was given and passes it
        /// unchanged in the event payload.
        /// </summary>
        MetaAttributeCollection m_metaCollection;

        public ViewReleaseDetailsActionCommand(ILogger logger, IActivityManager activityManager, IActivity activity, 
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

        public string ActionText => "View details"; 

        public string ActionDescription => "Views details for the selected release"; 

        public string GroupId => "releases";

        /// <summary>
        /// Same importance as the parent-release command; the favorites command uses 0.
        /// </summary>
        public int Importance => 1;

        public bool SupportCreateNew => false;

        public void Execute(ActionTarget target)
        {
            m_logger.LogDebug("User selected View details on Release");
            m_activityManager.Activate(m_activity);
            m_usageCounter.Increment("MainApp.Actions.ViewReleaseDetails");
            m_eventAggregator.GetEvent<ShowReleaseDetailsEvent>().Publish(new ShowReleaseEventPayload(m_metaCollection, false));
        }

        public bool CanExecute(ActionTarget target)
        {
            // Always true; the target is not checked.
            return true;
        }

        public void BeginHighlight(ActionTarget target)
        {
            // Highlighting is delegated to the activity manager for the owning activity,
            // regardless of target.
            m_activityManager.BeginHighlight(m_activity);
        }

        public void EndHighlight()
        {
            m_activityManager.EndHighlight(m_activity);
        }
    }
}
