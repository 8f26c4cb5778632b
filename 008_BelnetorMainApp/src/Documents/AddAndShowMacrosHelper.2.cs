/*
 * Tracks entity selections per tab and turns UI commands into calls to the two injected callbacks,
 * one that adds entities and one that creates child lists. Each tab has its own selection slot in
 * m_selectedEntities, indexed by SelectedTabIndex, and AnySelected and IsRegion are re-raised when
 * the tab changes or the selection is replaced. IsValidEntity filters selections and collection
 * adds against the supportsRegions and supportsLists flags. Added entities are also published as
 * recent expressions, and chosen multiple-entity macros are published as an EntitySelectedEvent.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using ZallaRen.WpfClient.Modules.MruBrowser;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents
{
    public sealed class AddAndShowMacrosHelper : PropertyChangedBase
    {
        private readonly bool m_supportsRegions;
        private readonly IEventAggregator m_eventAggregator;
        private int m_selectedTabIndex;

        /// <summary>
        /// numberOfTabs sizes the per-tab selection array, so it must be at least 1 for the clamped
        /// SelectedTabIndex below to be a valid index.
        /// </summary>
        public AddAndShowMacrosHelper(
            IEventAggregator eventAggregator,
            int numberOfTabs, 
            AvailableMacrosForMultipleEntitiesProviderViewModel availableMacros,
            Action<IEnumerable<IEntityIdentifier>> executeAddSelectedEntities,
            Action<IEnumerable<Modules.MyListsActivity.ViewModels.MyListsFileItemViewModelBase>> executeAddSelectedRegions,
            IActivityTabControlState tabControlState,
            bool supportsRegions = false,
            bool supportsLists = true)
        {
            m_eventAggregator = eventAggregator;
            AvailableMacrosForMultiple = availableMacros;
            m_executeAddSelectedEntities = executeAddSelectedEntities;
            m_executeCreateChildLists = executeAddSelectedRegions;
            m_supportsRegions = supportsRegions;
            SupportsList = supportsLists;
            // Every slot starts null and stays null until ExecuteSelectEntities runs while that
            // tab is selected.
            m_selectedEntities = new List<IEntityIdentifier>[numberOfTabs];
            AddEntityCommand = new DelegateCommand<object>(ExecuteAddEntity);
            CreateChildListCommand = new DelegateCommand<object>(ExecuteCreateChildList, CanExecuteCreateChildList);
            AddSelectedEntitiesCommand = new DelegateCommand(ExecuteAddSelectedEntities);
            SelectEntitiesCommand = new DelegateCommand<object>(ExecuteSelectEntities);
            AddMultipleEntitiesAsMacroCommand = new DelegateCommand<MultipleMacroDefinitionViewModel>(ExecuteAddMultipleEntitiesAsMacro);
            // Loads macros for the current tab's selection only, not for the selections of other
            // tabs.
            ShowAvailableMacrosForMultipleCommand = new DelegateCommand(() =>
            {
                AvailableMacrosForMultiple.LoadAvailableMacrosForMultiple(m_selectedEntities[SelectedTabIndex]);
            });
            SelectMultipleMacrosCommand = new DelegateCommand<object>(ExecuteSelectMultipleMacros);
            // The handler is attached before the clamped assignment below, so that assignment can
            // also reach it.
            Observe(nameof(SelectedTabIndex), () =>
            {
                OnPropertyChanged(nameof(AnySelected));
                OnPropertyChanged(nameof(IsRegion));
                // Remember the last tab so we restore it when opening again
                tabControlState.TabIndex = SelectedTabIndex;
            });

            // Clamps the remembered tab into range: with 3 tabs, a stored index of 5 becomes 2 and
            // -1 becomes 0.
            SelectedTabIndex = Math.Min(Math.Max(tabControlState.TabIndex, 0), numberOfTabs - 1);
        }

        public ICommand ShowAvailableMacrosForMultipleCommand { get; }
        public ICommand AddMultipleEntitiesAsMacroCommand { get; }
        public ICommand SelectMultipleMacrosCommand { get; }
        public ICommand AddEntityCommand { get; }
        public ICommand CreateChildListCommand { get; }
        public ICommand AddSelectedEntitiesCommand { get; }
        public ICommand SelectEntitiesCommand { get; }

        public int SelectedTabIndex
        {
            get { return m_selectedTabIndex; }
            set { UpdateProperty(ref m_selectedTabIndex, value, nameof(SelectedTabIndex)); }
        }

        /// <summary>
        /// Tolerates a tab that has never had a selection (a null slot) by reporting false.
        /// </summary>
        public bool AnySelected
        {
            get
            {
                var selected = m_selectedEntities[m_selectedTabIndex];
                return selected != null && selected.Any();
            }
        }

        /// <summary>
        /// Only the first selected entity's type is checked; a null or empty selection yields
        /// false.
        /// </summary>
        public bool IsRegion
        {
            get
            {
                var selected = m_selectedEntities[m_selectedTabIndex];
                return selected?.FirstOrDefault()?.EntityType == "Region";
            }
        }

        public AvailableMacrosForMultipleEntitiesProviderViewModel AvailableMacrosForMultiple { get; }

        private void ExecuteAddMultipleEntitiesAsMacro(MultipleMacroDefinitionViewModel macro)
        {
            m_executeAddSelectedEntities(macro.EntityIdentifiers);
        }

        /// <summary>
        /// Splits the parameter into entities and items, broadcasts them as a selection, then
        /// empties the available-macro list.
        /// </summary>
        private void ExecuteSelectMultipleMacros(object obj)
        {
            var multipleMacroEntities = EntityHelper.GetEntitiesAndItems(obj);
            m_eventAggregator.GetEvent<EntitySelectedEvent>().Publish(new(multipleMacroEntities.Entities) { Items = multipleMacroEntities.Items });
            AvailableMacrosForMultiple.AvailableMacros.Clear();
        }

        /// <summary>
        /// Enabled only when a child-list callback exists and the parameter is a collection holding
        /// at least one MyLists item.
        /// </summary>
        private bool CanExecuteCreateChildList(object? e)
        {
            if (m_executeCreateChildLists != null && e is System.Collections.IEnumerable enumerable)
            {
                return enumerable.OfType<Modules.MyListsActivity.ViewModels.MyListsFileItemViewModelBase>().Any();
            }
            return false;
        }

        private void ExecuteCreateChildList(object obj)
        {
            if (obj is System.Collections.IEnumerable enumerable)
            {
                // Items with a null PrimaryName are dropped before the callback, though
                // CanExecuteCreateChildList did not check names.
                m_executeCreateChildLists(enumerable.OfType<Modules.MyListsActivity.ViewModels.MyListsFileItemViewModelBase>().Where(e => e.PrimaryName != null));
            }
        }

        /// <summary>
        /// A single named entity is added directly, without IsValidEntity; an in-house list is
        /// refused when SupportsList is false.
        /// </summary>
        private void ExecuteAddEntity(object obj)
        {
            if (obj is IEntityIdentifier entity && entity.PrimaryName is not null)
            {
                if (SupportsList || !Identifier.IsInHouseList(entity.PrimaryName))
                {
                    m_executeAddSelectedEntities(new[] { entity });
                    m_eventAggregator.GetEvent<AddRecentExpressionsEvent>().Publish(entity.PreferredName().Yield());
                    return;
                }
            }

            // A refused single entity falls through here and is handled only if it is also a
            // collection.
            if (obj is System.Collections.IEnumerable enumerable)
            {
                // Unlike the single-entity path, collection items must pass IsValidEntity.
                var entities = enumerable.OfType<IEntityIdentifier>().Where(e => e.PrimaryName != null).Where(IsValidEntity).ToList();
                m_executeAddSelectedEntities(entities);
                m_eventAggregator.GetEvent<AddRecentExpressionsEvent>().Publish(entities.Select(e => e.PreferredName()));
            }
        }

        public bool SupportsList { get; }

        private void ExecuteAddSelectedEntities()
        {
            m_executeAddSelectedEntities(m_selectedEntities[m_selectedTabIndex]);
        }

        private readonly Action<IEnumerable<IEntityIdentifier>> m_executeAddSelectedEntities;
        private readonly Action<IEnumerable<Modules.MyListsActivity.ViewModels.MyListsFileItemViewModelBase>> m_executeCreateChildLists;
        /// <summary>
        /// One selection list per tab; only ExecuteSelectEntities writes a slot.
        /// </summary>
        private readonly List<IEntityIdentifier>[] m_selectedEntities;

        private void ExecuteSelectEntities(object obj)
        {
            // Entities with a null or empty PrimaryName are discarded first, then IsValidEntity
            // filters by type.
            var descriptions = EntityHelper.GetEntityDescriptions(obj).Where(e => !string.IsNullOrEmpty(e.PrimaryName)).ToList();
            var descriptionsToKeep = descriptions.Where(IsValidEntity).ToList();

            // Replaces the current tab's selection rather than merging.
            m_selectedEntities[m_selectedTabIndex] = descriptionsToKeep;
            OnPropertyChanged(nameof(AnySelected));
            OnPropertyChanged(nameof(IsRegion));
        }

        /// <summary>
        /// TimeSeries is always accepted and Region only when regions are supported. A List is
        /// accepted when lists are supported and it is either a GroupedEntityViewModel or a MyLists
        /// item whose ListType is not "Region". Any other type is rejected.
        /// </summary>
        private bool IsValidEntity(IEntityIdentifier entity)
        {
            return entity.EntityType switch
            {
                "TimeSeries" => true,
                "Region" => m_supportsRegions,
                "List" => entity switch
                {
                    GroupedEntityViewModel => SupportsList,
                    Modules.MyListsActivity.ViewModels.MyListsFileItemViewModelBase listItem when listItem.ListType != "Region" => SupportsList,
                    _ => false
                },
                _ => false
            };
        }
    }
}
