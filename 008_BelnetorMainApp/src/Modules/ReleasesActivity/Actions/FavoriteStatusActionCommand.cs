/*
 * Adds or removes a set of release primary names from the favorites kept in the calendar release
 * filter settings, as one action in the "releases" group. Initialize must run before Execute or
 * CanExecute, because it is the only place that sets the add/remove mode and the name list. It
 * returns the same instance so it can be chained after construction. Execute writes each name into
 * the settings, then publishes ApplyFavoriteStatusEvent with the same list and mode, then
 * RefreshActionsEvent. After that, CanExecute, which reads the same settings, gives the opposite
 * answer for those names.
 */
using System;
using System.Collections.Generic;

using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.CalendarRelease;
using ZallaRen.UsageStatistics;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.ReleasesActivity.Actions
{
    public sealed class FavoriteStatusActionCommand : IActionCommand
    {
        readonly IActivity m_activity;
        readonly IActivityManager m_activityManager;
        readonly ILogger m_logger;
        readonly IUsageCounter m_usageCounter;
        readonly ICalendarReleaseFilterSettings m_filterSettings;
        readonly IEventAggregator m_eventAggregator;
        /// <summary>
        /// Set by Initialize: true means add, false means remove. It picks the action text, the
        /// usage key and which settings call Execute makes.
        /// </summary>
        bool m_isAdd;
        /// <summary>
        /// The list passed to Initialize is kept by reference. The same list is written to settings
        /// and sent in the event payload.
        /// </summary>
        IList<string> m_primaryNames;

        public FavoriteStatusActionCommand(ILogger logger, IActivityManager activityManager, IActivity activity, 
                    IUsageCounter usageCounter, ICalendarReleaseFilterSettings filterSettings, IEventAggregator eventAggregator)
        {
            m_logger = logger;
            m_activityManager = activityManager;
            m_activity = activity;
            m_usageCounter = usageCounter;
            m_filterSettings = filterSettings;
            m_eventAggregator = eventAggregator;
        }
        
        public IActionCommand Initialize(bool isAddToFavorite, IList<string> primaryNames)
        {
            m_isAdd = isAddToFavorite;
            m_primaryNames = primaryNames;
            return this;
        }

        public string ActionText => m_isAdd == true ? "Add to favorites" : "Remove from favorites";

        public string ActionDescription => m_isAdd ? "Adds the selected release to your favorites" : "Removes the selected release from your favorites";

        public string GroupId => "releases";

        public int Importance => 0;

        public bool SupportCreateNew => false;

        void IActionCommand.Execute(ActionTarget target)
        {
            m_logger.LogDebug($"User selected to adjust favorite status IsAdd={m_isAdd}");
            // The counter key ends in the mode, so adding counts under
            // "MainApp.Actions.Status.Add".
            m_usageCounter.Increment("MainApp.Actions.Status." + (m_isAdd ? "Add" : "Remove"));

            foreach (string primaryName in m_primaryNames)
            {
                // Persist immediately in filter settings so other logic that reads settings observes it.
                if (m_isAdd)
                {
                    m_filterSettings.Favorites.Add(primaryName);
                }
                else
                {
                    m_filterSettings.Favorites.Remove(primaryName);
                }
            }
            // Published after the loop, so by the time subscribers receive it, the settings
            // already hold the new favorites state.
            m_eventAggregator.GetEvent<ApplyFavoriteStatusEvent>()
                .Publish(new ApplyFavoriteStatusPayload(m_primaryNames, m_isAdd));

            m_eventAggregator.GetEvent<RefreshActionsEvent>().Publish();
        }


        bool IActionCommand.CanExecute(ActionTarget target)
        {
            // Only the first name decides the result, because the loop returns on its first pass.
            // With names [a, b] in add mode, the answer depends only on whether a is absent from
            // Favorites. An empty list skips the loop and falls through to false.
            foreach (string primaryName in m_primaryNames)
            {
                if (m_isAdd)
                {
                    return m_filterSettings.Favorites.Contains(primaryName) == false;
                }
                else
                {
                    return m_filterSettings.Favorites.Contains(primaryName) == true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Highlighting goes to the activity manager for the owning activity; the target is not
        /// used.
        /// </summary>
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
