/*
 * Offers a search action that finds items associated with a selected entity. Initialize stores the
 * entity type, its description and the meta attributes, sets the menu text and returns the
 * command. Execute reads the PrimName value from those attributes and, if it is present, activates
 * the current target and publishes a text search filtered on that value.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.SearchActivity.Actions
{
    public sealed class SearchForAssociatedItemsActionCommand : SearchActionCommandBase, IActionCommand
    {
        readonly ILogger m_logger;
        readonly IUsageCounter m_usageCounter;
        readonly IEventAggregator m_eventAggregator;
        string m_entityType;
        string m_entityDescription;
        MetaAttributeCollection m_metaCollection;

        public SearchForAssociatedItemsActionCommand(ILogger logger, IUsageCounter usageCounter, IActivity activity, IActivityManager activityManager, IEventAggregator eventAggregator)
            : base(activityManager, activity)
        {
            m_logger = logger;
            m_usageCounter = usageCounter;
            m_eventAggregator = eventAggregator;
        }

        public IActionCommand Initialize(MetaAttributeCollection metaCollection, string entityType, string entityDescription)
        {
            m_entityType = entityType;
            m_entityDescription = entityDescription;
            // A null collection is rejected here, so Execute can read it without checking.
            m_metaCollection = metaCollection ?? throw new ArgumentNullException(nameof(metaCollection));
            ActionText = "By " + m_entityDescription;
            ActionDescription = "Search for items associated with the selected " + m_entityDescription;
            return this;
        }

        public void Execute(ActionTarget target)
        {
            m_logger.LogDebug("Executing items search.");
            m_usageCounter.Increment("MainApp.Actions.Status.SearchForItems");
            // Usage is counted before this check, so it is recorded even when there is no PrimName
            // value and nothing else happens.
            if (m_metaCollection.TryGetFirstValue("PrimName", out string primName))
            {
                ActivityManager.Activate(CurrentTarget());
                // The filter is a single pair of an entity type and a one-value list, so type
                // "Customer" with PrimName "A12" gives (Customer, [A12]). The cast types the list
                // element as IReadOnlyList<string>.
                m_eventAggregator.GetEvent<PerformTextSearchEvent>().Publish(
                    new PerformTextSearchPayload(CurrentTarget(), target, string.Empty, new[] { (m_entityType, (IReadOnlyList<string>)new[] { primName }) }));
            }
        }
    }
}
