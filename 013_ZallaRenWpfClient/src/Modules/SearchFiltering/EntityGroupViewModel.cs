/*
 * Wraps an EntityInstanceViewModel as one row of a grouped search result list and forwards display
 * values and the identity and source interfaces to that entity, while keeping its own group id and
 * group description. The expanded flag is not stored on the row: it is read from and written to
 * the shared ISearchActivityViewState under the group id, so all rows built with the same id and
 * state report the same value. A header row holds the rows of its group in Items.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using ZallaRen.EntityList;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Modules.SearchFiltering
{
    public sealed class EntityGroupViewModel : ViewModelBase, IEntityIdentifier, IEntitySourceInformation
    {
        private readonly ISearchActivityViewState m_state;

        private readonly string m_groupId;

        public EntityGroupViewModel(string groupId, string groupDescription, EntityInstanceViewModel entity, ISearchActivityViewState state)
        {
            // All four arguments are required, and a null throws ArgumentNullException, so the
            // forwarding members below can use Entity and m_state without null checks.
            this.m_groupId = groupId ?? throw new ArgumentNullException(nameof(groupId));
            this.Group = groupDescription ?? throw new ArgumentNullException(nameof(groupDescription));
            this.Entity = entity ?? throw new ArgumentNullException(nameof(entity));
            this.m_state = state ?? throw new ArgumentNullException(nameof(state));
        }

        public bool IsGroupExpanded
        {
            get { return m_state.GroupState[m_groupId]; }
            // Writes to the shared group state only when the new value differs from what that
            // state already holds for this group id.
            set { if (value != IsGroupExpanded) m_state.GroupState[m_groupId] = value; }
        }

        public object this[string attributeName] => Entity[attributeName];

        public string Description => Entity.Description;

        public string Title => Entity.Title;
        public string SourceName => Entity["Source"];
        public string Group { get; }
        public string GroupId => m_groupId;
        /// <summary>
        /// Set on the row that heads an entity type's group; the rows below it are in Items.
        /// </summary>
        public bool IsGroupHeader { get; init; }
        public List<EntityGroupViewModel> Items { get; } = new();
        public StringWithTranslation TitleWithTranslation => Entity.TitleWithTranslation;
        public string Frequency => Entity["Frequency"];
        public IAnalysisViewModel ChartPreview => Entity.ChartPreview;
        /// <summary>
        /// The attribute value is cast directly, so a missing value gives null, but a non-null
        /// value of another type throws InvalidCastException.
        /// </summary>
        public DateTime? StartDate => (DateTime?)Entity.GetActualAttributeValue("StartDate");
        public DateTime? LastValueDate => (DateTime?)Entity.GetActualAttributeValue("LastValueDate");

        public EntityInstanceViewModel Entity { get; }

        /// <summary>
        /// These members are explicit interface implementations, so they are reached only through
        /// IEntityIdentifier or IEntitySourceInformation and are not bindable as public properties.
        /// </summary>
        string IEntityIdentifier.PrimaryName => Entity.PrimaryName;
        string IEntityIdentifier.EntityType => Entity.EntityType;
        EntitySourceInformation IEntitySourceInformation.Source => Entity.Source;
        ISearchResultUsageReporter IEntitySourceInformation.UsageReporter => Entity.UsageReporter;
    }
}
