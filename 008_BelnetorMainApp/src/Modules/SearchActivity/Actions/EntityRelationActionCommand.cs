/*
 * Offers a search action for one entity relation. Initialize stores the relation definition, the
 * meta attributes and the direction, and builds the menu text. Execute later reads that stored
 * state to activate the current target and publish a text search event that carries a relation
 * query. Initialize must run before Execute, because Execute reads the relation definition without
 * a null check.
 */
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.EntityRelations;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using Belnetor.MainApp.Activities;
using JetBrains.Annotations;
using Prism.Events;

namespace Belnetor.MainApp.Modules.SearchActivity.Actions
{
    public sealed class EntityRelationActionCommand : SearchActionCommandBase, IActionCommand, IEntityRelationUser
    {
        readonly IUsageCounter m_usageCounter;
        readonly IEventAggregator m_eventAggregator;
        readonly ILogger m_logger;
        EntityRelationDefinition m_relationDefinition;
        MetaAttributeCollection m_meta;
        bool m_isParentRelation;

        public EntityRelationActionCommand([NotNull] ILogger logger, [NotNull] IUsageCounter usageCounter, [NotNull] IActivity activity, [NotNull] IActivityManager activityManager, [NotNull] IEventAggregator eventAggregator)
            : base(activityManager, activity)
        {
            m_logger = logger;
            m_usageCounter = usageCounter;
            m_eventAggregator = eventAggregator;
        }

        void IEntityRelationUser.Initialize(
            EntityRelationDefinition relationDefinition, MetaAttributeCollection meta, bool isParentRelation, string relationTypeName)
        {
            m_isParentRelation = isParentRelation;
            m_relationDefinition = relationDefinition;
            m_meta = meta;
            // Parent relations join the type name and the relation name with a space, and other
            // relations use " of "; for type name "Owner" and relation "Order" this gives "Owner
            // Order" or "Owner of Order".
            ActionText = $"{relationTypeName.CapitalizeFirstLetter()}{(m_isParentRelation ? " " : " of ")}{relationDefinition.RelationName}";
            ActionDescription = "Search for " + ActionText;
        }

        public void Execute(ActionTarget target)
        {
            m_logger.LogDebug("Executing relational search.");
            m_usageCounter.Increment("MainApp.Actions.Status.SearchFor." + m_relationDefinition.RelationName);
            // The target is activated before the search event is published, and the payload's
            // search text is empty, so only the relation query built from the stored meta and
            // direction filters the results.
            ActivityManager.Activate(CurrentTarget());
            m_eventAggregator.GetEvent<PerformTextSearchEvent>().Publish(
                new PerformTextSearchPayload(CurrentTarget(), target, string.Empty, m_relationDefinition.CreateSearchQuery(m_meta, m_isParentRelation)));
        }
    }
}
