/*
 * Opens a single in-house series for editing through the event bus. Initialize stores one primary
 * name and must run before Execute. Execute logs, increments a usage counter, publishes
 * EditInHouseSeriesEvent with a one-element array and the delete flag cleared, then activates the
 * activity. SeriesProviderViewModel handles that event by choosing the provider's editor and
 * opening the series.
 */
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.MySeriesActivity.Actions
{
    public sealed class EditInHouseSeriesActionCommand : IActionCommand
    {
        private readonly IActivityManager m_activityManager;
        private readonly IActivity m_activity;
        private readonly ILogger m_logger;
        private readonly IUsageCounter m_usageCounter;
        private readonly IEventAggregator m_eventAggregator;

        /// <summary>
        /// Remains null until Initialize succeeds, so Execute would publish a null name if called
        /// before it.
        /// </summary>
        private string? m_primaryName;

        public EditInHouseSeriesActionCommand(
            ILogger logger, 
            IActivity activity, 
            IActivityManager activityManager, 
            IUsageCounter usageCounter, 
            IEventAggregator eventAggregator)
        {
            m_usageCounter = usageCounter;
            m_logger = logger;
            m_activity = activity;
            m_activityManager = activityManager;
            m_eventAggregator = eventAggregator;
        }

        public string ActionText => "Go to in-house series";

        public string ActionDescription => "Opens the series in the My series acivity";

        /// <summary>
        /// The name is checked with ThrowIfNullOrEmpty before storing. Returning this lets
        /// ActionSource chain it after resolution from the container.
        /// </summary>
        public IActionCommand Initialize(string primaryName)
        {
            ArgumentExceptionEx.ThrowIfNullOrEmpty(primaryName, nameof(primaryName));
            m_primaryName = primaryName;
            return this;
        }

        public string GroupId => "myseries";

        int IActionCommand.Importance => 0;

        bool IActionCommand.SupportCreateNew => false;

        /// <summary>
        /// The publish-then-activate order means the subscriber has already selected the series
        /// when the activity is brought forward. The false flag routes the subscriber to its edit
        /// branch.
        /// </summary>
        void IActionCommand.Execute(ActionTarget target)
        {
            m_logger.LogDebug($"Request to edit {m_primaryName}");
            m_usageCounter.Increment("MainApp.Actions.EditInHouseSeries");
            m_eventAggregator.GetEvent<EditInHouseSeriesEvent>().Publish(new InHouseSeriesEventPayload(new[] { m_primaryName }, false));
            m_activityManager.Activate(m_activity);
        }

        bool IActionCommand.CanExecute(ActionTarget target) => true;

        void IActionCommand.BeginHighlight(ActionTarget target)
        {
            m_activityManager.BeginHighlight(m_activity);
        }

        void IActionCommand.EndHighlight()
        {
            m_activityManager.EndHighlight(m_activity);
        }
    }
}
