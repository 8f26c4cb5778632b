/*
 * Drives the series browser window, where series picked in several browsers are collected in a
 * basket. Selection events fill one list per browser, chosen by SelectedBrowserIndex. Add
 * commands, the default action, aggregator events and macros then push series names into the
 * basket. OK is enabled only while the basket holds something, and both OK and Cancel close the
 * view with their parameter. GetSeriesBrowserResult builds the result from the basket's content,
 * and closing the window also closes the entity information controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using ZallaRen.WpfClient.Modules.EntityInformation;
using ZallaRen.WpfClient.Utilities;
using Prism.Commands;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;
using Prism.Events;
using EntityHelper = ZallaRen.WpfClient.Infrastructure.EntityHelper;
using EntityBrowserState = ZallaRen.WpfClient.Modules.EntityBrowser.IEntityBrowserState;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;
using ZallaRen.Common;
using ZallaRen;

namespace Belnetor.EViews.Modules.SeriesBrowser
{
    public sealed class SeriesBrowserViewModel : WindowViewModelBase<ISeriesBrowserView>
    {
        private readonly IResolver m_resolver;
        private readonly IEntityInformationController m_entityInformationController;
        private readonly ILogger m_logger;
        /// <summary>
        /// Holds one selection list per browser, indexed by SelectedBrowserIndex, so that index
        /// must stay within 0–3. A slot stays null until its browser reports a selection.
        /// </summary>
        private readonly List<IEntityIdentifier>[] m_selectedSeries = new List<IEntityIdentifier>[4];
        private int m_selectedBrowserIndex;
        /// <summary>
        /// Holds the last entity reported by HandleEntitiesSelected, whatever its type; the series
        /// information command uses it when it gets no parameter.
        /// </summary>
        private IEntityIdentifier m_lastSelectedEntity;

        public SeriesBrowserViewModel(
            ISeriesBrowserView view,
            ILogger logger,
            IResolver resolver,
            ISeriesBasketViewModel basket,
            ISeriesBrowserState state,
            EntityBrowserState browserState,
            EntityBrowserState textSearchState,
            IShowHelpTopic showHelpTopic,
            IEntityInformationController entityInformationController,
            IEventAggregator eventAggregator,
            AvailableMacrosForMultipleEntitiesProviderViewModel availableMacrosForMultipleEntitiesProvider
        )
            : base(view, nameof(SeriesBrowserViewModel), showHelpTopic, "seriesbrowser")
        {
            BrowserState = browserState;
            TextSearchState = textSearchState;
            AdditionalState = state;
            Basket = basket ?? throw new ArgumentNullException(nameof(basket));
            // Basket changes re-evaluate the OK command's enabled state through
            // HandleBasketPropertyChanged.
            Basket.PropertyChanged += HandleBasketPropertyChanged;

            m_resolver = resolver;
            m_entityInformationController = entityInformationController;

            AvailableMacrosForMultipleEntitiesProvider = availableMacrosForMultipleEntitiesProvider;

            m_logger = logger;
            OkCommand = new DelegateCommand<bool?>(ExecuteOkCommand, CanExecuteOkCommand);
            // Cancel shares the OK handler, so it closes the view with its own parameter, but it
            // is always enabled.
            CancelCommand = new DelegateCommand<bool?>(ExecuteOkCommand, _ => true);
            EntitiesSelectedCommand = new DelegateCommand<object>(HandleEntitiesSelected);
            AddEntitiesCommand = new DelegateCommand<object>(ExecuteAddEntities);
            DefaultActionCommand = new DelegateCommand<object>(ExecuteDefaultAction);
            SeriesInformationCommand = new DelegateCommand<object>(ExecuteSeriesInformation);
            eventAggregator.GetEvent<ShowSeriesInformationEvent>()
                .Subscribe(ExecuteSeriesInformation);
            eventAggregator.GetEvent<ExecuteDefaultActionEvent>()
                .Subscribe(ExecuteDefaultActionEvent);
            AddMultipleEntitiesAsMacroCommand = new DelegateCommand<MultipleMacroDefinitionViewModel>(ExecuteAddMultipleEntitiesAsMacro);
            ShowAvailableMacrosForMultipleCommand = new DelegateCommand<object>(ExecuteShowAvailableMacrosForMultiple);
            eventAggregator.GetEvent<ExpandTreeEvent>()
               .Subscribe(ActivateTimeSeries);

            // AnySelected reads the current browser's slot, so switching browsers must raise its
            // change notification as well.
            Observe(nameof(SelectedBrowserIndex), () => OnPropertyChanged(nameof(AnySelected)));
            view.Model = this;
        }

        /// <summary>
        /// An expanded tree switches to browser 0 and ignores the payload.
        /// </summary>
        private void ActivateTimeSeries(ExpandTreePayload obj)
        {
            SelectedBrowserIndex = 0;
        }

        private void HandleBasketPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Count changes matter here, because CanExecuteOkCommand depends on nothing else.
            if (e.PropertyName == nameof(ISeriesBasketViewModel.Count))
            {
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public ICommand SeriesInformationCommand { get; }

        private void ExecuteSeriesInformation(object commandParameter)
        {
            EntityInstanceThatHasAnInstanceViewModel lastSelected = commandParameter as EntityInstanceThatHasAnInstanceViewModel;

            // The command parameter comes first. Without one, the method falls back to the last
            // selection, and does nothing unless that is a grouped view model wrapping an instance
            // view model.
            if (lastSelected == null && !TryGetLastSelectedViewModel(out lastSelected))
            {
                return;
            }

            Basket.ShowSeriesInformation(lastSelected.Entity.MetaAttributes);
        }

        private bool TryGetLastSelectedViewModel(out EntityInstanceThatHasAnInstanceViewModel lastSelected)
        {
            if (m_lastSelectedEntity is GroupedEntityViewModel groupedEntityViewModel
             && groupedEntityViewModel.Entity is EntityInstanceThatHasAnInstanceViewModel entityInstance)
            {
                lastSelected = entityInstance;
                return true;
            }

            lastSelected = null;
            return false;
        }

        public ISeriesBrowserState AdditionalState { get; }

        public ISeriesBasketViewModel Basket { get; }

        public SeriesBrowserResult GetSeriesBrowserResult()
        {
            // A fresh result is resolved from the container and filled with the basket's current
            // series.
            SeriesBrowserResult result = m_resolver.Resolve<SeriesBrowserResult>();
            Series[] series = Basket.GetContent();
            return result.Initialize(series);
        }

        public EntityBrowserState BrowserState { get; }

        public EntityBrowserState TextSearchState { get; }

        public DelegateCommand<bool?> OkCommand { get; }

        public ICommand CancelCommand { get; }

        private void ExecuteOkCommand(bool? commandParameter)
        {
            View.Close(commandParameter ?? false);
        }

        private bool CanExecuteOkCommand(bool? arg)
        {
            return Basket.Count > 0;
        }

        public ICommand EntitiesSelectedCommand { get; }

        private void HandleEntitiesSelected(object obj)
        {
            IReadOnlyCollection<IEntityIdentifier> entityDescriptions = EntityHelper.GetEntityDescriptions(obj);
            // The last item of the selection, or null for an empty selection, becomes the target
            // for series information.
            m_lastSelectedEntity = entityDescriptions.LastOrDefault();

            // The slot is replaced, not merged, and keeps only TimeSeries entities from the latest
            // selection. For example, selecting two series and one entity of another type stores
            // two.
            m_selectedSeries[SelectedBrowserIndex] = entityDescriptions
                .Where(entity => entity.EntityType == "TimeSeries")
                .ToList();

            OnPropertyChanged(nameof(AnySelected));
        }

        public ICommand AddEntitiesCommand { get; }

        private void ExecuteAddEntities(object commandParameter)
        {
            try
            {
                // Adds the current browser's filtered selection by preferred name, and a slot that
                // is empty or was never filled adds nothing. Errors are logged and rethrown.
                List<IEntityIdentifier> series = m_selectedSeries[SelectedBrowserIndex];
                if (series != null && series.Any())
                {
                	Basket.AddSeries(series.Select(e => e.PreferredName()).ToList());
                }
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, "Failed to add entities.");
                throw;
            }
        }

        public ICommand DefaultActionCommand { get; }

        private void ExecuteDefaultAction(object commandParameter)
        {
            try
            {
                // Acts only on a single TimeSeries identifier and adds it by primary name, whereas
                // the selection path uses preferred names.
                if (!(commandParameter is IEntityIdentifier entity))
                {
                    return;
                }

                if (entity.EntityType == "TimeSeries")
                {
                    Basket.AddSeries( new[] { entity.PrimaryName } );
                }
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, "Failed to execute default action.");
                throw;
            }
        }

        private void ExecuteDefaultActionEvent(ExecuteDefaultPayload payload)
        {
            // The payload must be an EntitySelectedPayload, because the cast throws otherwise. All
            // its entities are added by preferred name, without the TimeSeries filter.
            Basket.AddSeries(((EntitySelectedPayload)payload).Entities.Select(e => e.PreferredName()).ToList());
        }

        public int SelectedBrowserIndex
        {
            get => m_selectedBrowserIndex;
            set => UpdateProperty(ref m_selectedBrowserIndex, value, nameof(SelectedBrowserIndex));
        }

        public bool AnySelected
        {
            get
            {
                // Returns false when the current browser's slot was never filled or the latest
                // selection there held no series.
                List<IEntityIdentifier> series = m_selectedSeries[m_selectedBrowserIndex];
                if (series == null)
                {
                    return false;
                }

                return series.Any();
            }
        }

        public override void OnClosing(CancelEventArgs e)
        {
            // The entity information controller is closed before the base closing logic runs.
            m_entityInformationController.Close();
            base.OnClosing(e);
        }

        public ICommand AddMultipleEntitiesAsMacroCommand { get; }
        public ICommand ShowAvailableMacrosForMultipleCommand { get; }

        public AvailableMacrosForMultipleEntitiesProviderViewModel AvailableMacrosForMultipleEntitiesProvider { get; }

        private void ExecuteAddMultipleEntitiesAsMacro(MultipleMacroDefinitionViewModel macro)
        {
	        // Macro entities are added by primary name.
	        Basket.AddSeries(macro.EntityIdentifiers.Select(e => e.PrimaryName).ToList());
        }

        private void ExecuteShowAvailableMacrosForMultiple(object ignored)
        {
            // Passes the current browser's list, which is null if that browser has reported no
            // selection yet.
            AvailableMacrosForMultipleEntitiesProvider.LoadAvailableMacrosForMultiple(m_selectedSeries[m_selectedBrowserIndex]);
        }
    }
}
