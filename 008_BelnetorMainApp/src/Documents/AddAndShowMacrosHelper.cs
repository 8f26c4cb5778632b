/*
 * Keeps one selected-entity list per tab and turns adds, selections and macro picks into calls on
 * two callbacks supplied by the owner: one adds entities and the other creates child lists.
 * Selection input is filtered through IsValidEntity and stored under the current tab index, and
 * then AnySelected and IsRegion are raised again. The tab index is clamped into range at
 * construction and written back to the shared tab control state whenever SelectedTabIndex changes.
 * Selections and added names are also published through the event aggregator as
 * EntitySelectedEvent and AddRecentExpressionsEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using ZallaRen.WpfClient.Modules.MruBrowser;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Prism.Commands;
using Prism.Events;

namespace Belnetor.MainApp.Documents
{
    public sealed class AddAndShowMacrosHelper : PropertyChangedBase
    {
        /// <summary>
        /// One slot per tab, indexed by the selected tab; a slot stays null until
        /// ExecuteSelectEntities stores a list in it, which is why AnySelected and IsRegion use
        /// null-conditional access.
        /// </summary>
        private readonly List<IEntityIdentifier>[] m_selectedEntities;
        private readonly Action<IEnumerable<IEntityIdentifier>> m_executeAddSelectedEntities;
        private readonly Action<IEnumerable<MyListsFileItemViewModelBase>> m_executeCreateChildLists;
        private readonly bool m_supportsRegions;
        private readonly IEventAggregator m_eventAggregator;

        private int m_selectedTabIndex;

        public AddAndShowMacrosHelper(
            IEventAggregator eventAggregator,
            int numberOfTabs,
            AvailableMacrosForMultipleEntitiesProviderViewModel availableMacros,
            Action<IEnumerable<IEntityIdentifier>> executeAddSelectedEntities,
            Action<IEnumerable<MyListsFileItemViewModelBase>> executeAddSelectedRegions,
            IActivityTabControlState tabControlState,
            bool supportsRegions = false,
            bool supportsLists = true)
        {
            // numberOfTabs sizes this array and also gives the upper bound numberOfTabs - 1 for
            // the clamp at the end of the constructor.
            m_selectedEntities = new List<IEntityIdentifier>[numberOfTabs];

            m_eventAggregator = eventAggregator;

            AvailableMacrosForMultiple = availableMacros;

            m_executeAddSelectedEntities = executeAddSelectedEntities;
            m_executeCreateChildLists = executeAddSelectedRegions;
            m_supportsRegions = supportsRegions;
            SupportsList = supportsLists;

            AddEntityCommand = new DelegateCommand<object>(ExecuteAddEntity);
            CreateChildListCommand = new DelegateCommand<object>(ExecuteCreateChildList, CanExecuteCreateChildList);
            AddSelectedEntitiesCommand = new DelegateCommand(ExecuteAddSelectedEntities);
            SelectEntitiesCommand = new DelegateCommand<object>(ExecuteSelectEntities);
            AddMultipleEntitiesAsMacroCommand = new DelegateCommand<MultipleMacroDefinitionViewModel>(ExecuteAddMultipleEntitiesAsMacro);
            // Suggestions are loaded from the list stored for the tab shown now, so different tabs
            // can offer different macros.
            ShowAvailableMacrosForMultipleCommand = new DelegateCommand(() => AvailableMacrosForMultiple.LoadAvailableMacrosForMultiple(m_selectedEntities[SelectedTabIndex]));
            SelectMultipleMacrosCommand = new DelegateCommand<object>(ExecuteSelectMultipleMacros);

            // Registered before SelectedTabIndex is first assigned below, so that assignment can
            // reach this handler and push the clamped index back into tabControlState.
            Observe(nameof(SelectedTabIndex), () =>
            {
                OnPropertyChanged(nameof(AnySelected));
                OnPropertyChanged(nameof(IsRegion));
                tabControlState.TabIndex = SelectedTabIndex;
            });

            // Clamps a stored index from an earlier session into range: with 3 tabs a stored 5
            // becomes Min(Max(5, 0), 2) = 2, and -1 becomes 0.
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
            get => m_selectedTabIndex;
            set => UpdateProperty(ref m_selectedTabIndex, value);
        }

        /// <summary>
        /// False both when the current tab has no list yet and when its list is empty.
        /// </summary>
        public bool AnySelected => m_selectedEntities[m_selectedTabIndex]?.Any() ?? false;

        /// <summary>
        /// Only the first stored entity is checked, so the selection counts as regions when that
        /// first entry has EntityType "Region"; it is false when nothing is stored.
        /// </summary>
        public bool IsRegion => m_selectedEntities[m_selectedTabIndex]?.FirstOrDefault()?.EntityType == "Region";

        public AvailableMacrosForMultipleEntitiesProviderViewModel AvailableMacrosForMultiple { get; }

        private void ExecuteAddMultipleEntitiesAsMacro(MultipleMacroDefinitionViewModel macro)
        {
            m_executeAddSelectedEntities(macro.EntityIdentifiers);
        }

        /// <summary>
        /// EntityHelper splits the parameter into entities and items, which are broadcast as the
        /// new selection; the offered macros are then cleared.
        /// </summary>
        private void ExecuteSelectMultipleMacros(object obj)
        {
            var (entities, items) = EntityHelper.GetEntitiesAndItems(obj);

            m_eventAggregator.GetEvent<EntitySelectedEvent>().Publish(new EntitySelectedPayload(entities) { Items = items });

            AvailableMacrosForMultiple.AvailableMacros.Clear();
        }

        private bool CanExecuteCreateChildList(object e)
        {
            // Enabled only when the owner passed a child-list callback and the parameter is a
            // collection that holds at least one MyListsFileItemViewModelBase; a single
            // non-collection object disables it.
            return m_executeCreateChildLists != null && (e as IEnumerable)?.OfType<MyListsFileItemViewModelBase>().Any() == true;
        }

        private void ExecuteCreateChildList(object obj)
        {
            if (obj is IEnumerable items)
            {
                // Items without a PrimaryName are dropped; the filtered sequence is lazy and is
                // evaluated only when the callback enumerates it.
                m_executeCreateChildLists(items.OfType<MyListsFileItemViewModelBase>().Where(e => e.PrimaryName != null));
            }
        }

        private void ExecuteAddEntity(object obj)
        {
            // The single-identifier path needs a PrimaryName and, when lists are not supported,
            // rejects names that Identifier.IsInHouseList accepts; it does not apply
            // IsValidEntity.
            if (obj is IEntityIdentifier i && i.PrimaryName != null && (SupportsList || !Identifier.IsInHouseList(i.PrimaryName)))
            {
                m_executeAddSelectedEntities(new IEntityIdentifier[] { i });
                m_eventAggregator.GetEvent<AddRecentExpressionsEvent>().Publish(i.PreferredName().Yield());
            }
            else if (obj is IEnumerable items)
            {
                // The collection path drops entries without a PrimaryName, applies IsValidEntity,
                // and materialises the result so the callback and the recent-expressions event see
                // the same entries; both run even when the list is empty.
                var list = items.OfType<IEntityIdentifier>().Where(e => e.PrimaryName != null).Where(IsValidEntity).ToList();
                
                m_executeAddSelectedEntities(list);
                m_eventAggregator.GetEvent<AddRecentExpressionsEvent>().Publish(list.Select(e => e.PreferredName()));
            }
        }

        public bool SupportsList { get; }

        private void ExecuteAddSelectedEntities()
        {
            // Hands over whatever ExecuteSelectEntities last stored for the current tab.
            m_executeAddSelectedEntities(m_selectedEntities[m_selectedTabIndex]);
        }

        private void ExecuteSelectEntities(object obj)
        {
            var list = EntityHelper.GetEntityDescriptions(obj)
                .Where(e => !string.IsNullOrEmpty(e.PrimaryName))
                .ToList()
                .Where(IsValidEntity)
                .ToList();

            // Replaces this tab's selection instead of merging into it; the other tabs keep their
            // lists.
            m_selectedEntities[m_selectedTabIndex] = list;

            // Both properties are computed from the slot, so their change has to be raised by
            // hand.
            OnPropertyChanged(nameof(AnySelected));
            OnPropertyChanged(nameof(IsRegion));
        }

        /// <summary>
        /// Time series are always accepted; regions only when supportsRegions was set; lists only
        /// when SupportsList is true and the object is a GroupedEntityViewModel or a MyLists item
        /// whose ListType is not "Region". Any other type, or a "List" of another class, is
        /// rejected.
        /// </summary>
        private bool IsValidEntity(IEntityIdentifier entity)
        {
            switch (entity.EntityType)
            {
                case "TimeSeries":
                    return true;

                case "Region":
                    return m_supportsRegions;

                case "List" when entity is GroupedEntityViewModel:
                    return SupportsList;

                case "List" when entity is MyListsFileItemViewModelBase mylist:
                    return mylist.ListType != "Region" && SupportsList;

                default:
                    return false;
            }
        }
    }
}
