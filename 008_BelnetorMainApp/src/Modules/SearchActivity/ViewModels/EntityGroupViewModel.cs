/*
 * A search result row that pairs an entity with the group it is shown under. Most members pass
 * straight through to the entity, while the group's expansion is kept in the shared search view
 * state under the group id, so all rows with the same id read and write one entry. The file also
 * declares a Prism event and its payload for asking an activity to run a text search.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.ViewModels;
using Prism.Events;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Modules.SearchActivity.ViewModels
{
    public sealed class EntityGroupViewModel : ViewModelBase, IEntityIdentifier, IEntitySourceInformation
    {
        private readonly Documents.ISearchActivityViewState m_state;
        private readonly string m_groupId;

        public EntityGroupViewModel(string groupId, string groupDescription, EntityInstanceViewModel entity, Documents.ISearchActivityViewState state)
        {
            // All four arguments are required; groupId is the key into GroupState and
            // groupDescription is the text shown as Group.
            m_groupId = groupId ?? throw new ArgumentNullException(nameof(groupId));
            Group = groupDescription ?? throw new ArgumentNullException(nameof(groupDescription));
            Entity = entity ?? throw new ArgumentNullException(nameof(entity));
            m_state = state ?? throw new ArgumentNullException(nameof(state));
        }

        public bool IsGroupExpanded
        {
            get => m_state.GroupState[m_groupId];
            set
            {
                // State is only written when the value changes.
                if (value != IsGroupExpanded)
                {
                    m_state.GroupState[m_groupId] = value;
                }
            }
        }

        public object this[string attributeName] => Entity[attributeName];
        public string Description => Entity.Description;
        public string Title => Entity.Title;
        /// <summary>
        /// Source and Frequency are read through the entity's string indexer by attribute name.
        /// </summary>
        public string SourceName => Entity["Source"];
        public string Group { get; }
        public string Frequency => Entity["Frequency"];
        public IAnalysisViewModel ChartPreview => Entity.ChartPreview;
        /// <summary>
        /// The cast to DateTime? succeeds only when the attribute value is null or a DateTime; any
        /// other type throws InvalidCastException.
        /// </summary>
        public DateTime? StartDate => (DateTime?)Entity.GetActualAttributeValue("StartDate");
        public EntityInstanceViewModel Entity { get; }

        string IEntityIdentifier.PrimaryName => Entity.PrimaryName;
        string IEntityIdentifier.EntityType => Entity.EntityType;

        EntitySourceInformation IEntitySourceInformation.Source => Entity.Source;
        ZallaRen.EntityList.ISearchResultUsageReporter IEntitySourceInformation.UsageReporter => Entity.UsageReporter;
    }

    /// <summary>
    /// Published and subscribed through Prism's event aggregator with a PerformTextSearchPayload.
    /// </summary>
    public sealed class PerformTextSearchEvent : PubSubEvent<PerformTextSearchPayload>
    {
        public PerformTextSearchEvent()
        {
        }
    }

    /// <summary>
    /// With the three-argument constructor, AttributeFilters stays null, so consumers must allow for
    /// null as well as empty. Activity names the activity meant to run the search.
    /// </summary>
    public sealed class PerformTextSearchPayload
    {
        public PerformTextSearchPayload(ZallaRen.WpfClient.Activities.IActivity activity, ZallaRen.Browse.Actions.ActionTarget target, string searchText)
        {
            Activity = activity;
            ActionTarget = target;
            SearchText = searchText;
        }

        /// <summary>
        /// Each filter pairs an unnamed string with a list of strings; the list is stored as
        /// passed.
        /// </summary>
        public PerformTextSearchPayload(ZallaRen.WpfClient.Activities.IActivity activity, ZallaRen.Browse.Actions.ActionTarget target, string searchText, IReadOnlyList<(string, IReadOnlyList<string>)> attributeFilters)
        {
            Activity = activity;
            ActionTarget = target;
            SearchText = searchText;
            AttributeFilters = attributeFilters;
        }

        public ZallaRen.WpfClient.Activities.IActivity Activity { get; }
        public ZallaRen.Browse.Actions.ActionTarget ActionTarget { get; }
        public string SearchText { get; }
        public IReadOnlyList<(string, IReadOnlyList<string>)> AttributeFilters { get; }
    }
}
