/*
 * Requests deletion of one or more in-house series through the event bus. Initialize must run
 * first to store the primary names. Execute then logs the count, increments a usage counter,
 * activates the activity and publishes EditInHouseSeriesEvent with the delete flag set.
 * SeriesProviderViewModel subscribes to that event and carries out the deletion, grouped by
 * provider prefix. The highlight calls only forward the activity to the activity manager.
 */
using System;
using System.Collections.Generic;
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.MySeriesActivity.Actions
{
    public sealed class DeleteInHouseSeriesActionCommand : IActionCommand
    {
        private readonly IUsageCounter m_usageCounter;
        private readonly ILogger m_logger;
        private readonly IActivity m_activity;
        private readonly IActivityManager m_activityManager;
        private readonly IEventAggregator m_eventAggregator;

        /// <summary>
        /// Stays null until Initialize runs; Execute dereferences it with the null-forgiving
        /// operator.
        /// </summary>
        private IList<string>? m_primaryNames;

        public DeleteInHouseSeriesActionCommand(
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

        public string ActionText => "Delete in-house series";

        public string ActionDescription => "Deletes the in-house series";

        /// <summary>
        /// Null is rejected with ArgumentNullException. It returns this so that ActionSource can
        /// chain it directly after resolving the command.
        /// </summary>
        public IActionCommand Initialize(IList<string> primaryNames)
        {
            m_primaryNames = primaryNames ?? throw new ArgumentNullException(nameof(primaryNames));
            return this;
        }

        public string GroupId => "myseries";

        int IActionCommand.Importance => 0;

        bool IActionCommand.SupportCreateNew => false;

        /// <summary>
        /// The activity is activated before the event is published. The payload's second argument,
        /// true, sends the subscriber into its delete branch.
        /// </summary>
        void IActionCommand.Execute(ActionTarget target)
        {
            m_logger.LogDebug($"Request to delete {m_primaryNames!.Count} in house series");
            m_usageCounter.Increment("MainApp.Actions.DeleteInHouseSeries");
            m_activityManager.Activate(m_activity);
            m_eventAggregator.GetEvent<EditInHouseSeriesEvent>().Publish(new InHouseSeriesEventPayload(m_primaryNames, true));
        }

        /// <summary>
        /// The command is always enabled, whatever the target.
        /// </summary>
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
