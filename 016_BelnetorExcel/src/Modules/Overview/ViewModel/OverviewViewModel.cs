namespace Belnetor.Excel.Modules.Overview.ViewModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using ZallaRen;
    using ZallaRen.Common;
    using ZallaRen.Common.Collections;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Common.Logging;
    using ZallaRen.Communication;
    using ZallaRen.Communication.Entity;
    using ZallaRen.DataSeries;
    using ZallaRen.Templates;
    using ZallaRen.Utilities.Async;
    using ZallaRen.WpfClient;
    using ZallaRen.WpfClient.Infrastructure;
    using ZallaRen.WpfClient.Modules.EntityBrowser;
    using ZallaRen.WpfClient.OLE;
    using ZallaRen.WpfClient.ViewModels;
    using ZallaRen.WpfClient.Utilities;
    using Belnetor.Excel.Core.Facades;
    using Belnetor.Excel.Core.Utilities;
    using Belnetor.Excel.EmbeddedDataStore.Overview;
    using Belnetor.Excel.Modules.Overview.View;
    using Prism.Commands;

    /// <summary>
    /// View model for the overview dialog.
    /// </summary>
    public sealed partial class OverviewViewModel : WindowViewModelBase<IOverviewView>, IDragDropOwner<EntityInBasketViewModel>
    {
        /// <summary>
        /// Owning resolver.
        /// </summary>
        private readonly IResolver m_resolver;

        /// <summary>
        /// The error sink.
        /// </summary>
        private readonly IErrorSink m_errorSink;

        /// <summary>
        /// Entity catalog.
        /// </summary>
        private readonly IEntityCatalog m_entityCatalog;

        /// <summary>
        /// The logger.
        /// </summary>
        private readonly ILogger m_logger;

        /// <summary>
        /// The reference collection source.
        /// </summary>
        private readonly OverviewTemplateReferenceViewModelCollectionSource m_referenceCollectionSource;

        /// <summary>
        /// The selected template.
        /// </summary>
        private TemplateReferenceViewModel m_selectedTemplate;

        /// <summary>
        /// The output settings.
        /// </summary>
        private OverviewDataStoreDefinitionViewModel m_outputSettings;

        /// <summary>
        /// The data.
        /// </summary>
        private IOverviewDataStoreDefinition m_definition;

        /// <summary>
        /// Task performer.
        /// </summary>
        private TaskPerformer m_taskPerformer;

        /// <summary>
        /// Whether <see cref="Initialize"/> is currently executing.
        /// </summary>
        private bool m_isInitializing;

        /// <summary>
        /// Whether this instance is requesting a download.
        /// </summary>
        private bool m_isDownloading;

        /// <summary>
        /// The index of the currently selected item in the entity basket. -1 if no item is selected.
        /// </summary>
        private int m_selectedEntityIndex;

        /// <summary>
        /// The ole object.
        /// </summary>
        private IOleObjectFacade m_oleObject;

        /// <summary>
        /// The Excel window that Initialize is given.
        /// </summary>
        private IExcelWindowFacade m_window;

        /// <summary>
        /// Selected entities from the command parameter in
        /// <see cref="ExecuteSelectEntities"/>.
        /// </summary>
        private readonly List<IEntity> m_selectedEntities = new List<IEntity>();

        /// <summary>
        /// Initializes a new instance of the <see cref="OverviewViewModel"/> class.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="resolver">The resolver.</param>
        /// <param name="browserState">The browser state.</param>
        /// <param name="overviewBrowserState">State of the overview browser.</param>
        /// <param name="showHelpTopic">The help topic service.</param>
        /// <param name="referenceCollectionSource">The reference collection source.</param>
        /// <param name="errorSink">The error sink.</param>
        /// <param name="entityCatalog">Entity catalog.</param>
        /// <param name="logger">The logger.</param>
        public OverviewViewModel(
            IOverviewView view,
            IResolver resolver,
            IEntityBrowserState browserState,
            IOverviewBrowserState overviewBrowserState,
            IShowHelpTopic showHelpTopic,
            OverviewTemplateReferenceViewModelCollectionSource referenceCollectionSource,
            IErrorSink errorSink,
            IEntityCatalog entityCatalog,
            ILogger logger)
            : base(view, nameof(OverviewViewModel), showHelpTopic, "overviewbrowser")
        {
            // Commands are created before the collections below exist, so their can-execute
            // delegates must not run until the basket is built.
            SelectEntitiesCommand = new DelegateCommand<object>(ExecuteSelectEntities);
            AddEntityToBasketCommand = new DelegateCommand<object>(ExecuteAddEntityToBasket);
            CloseCommand = new DelegateCommand<bool?>(ExecuteClose);
            // Both move commands require exactly one selected item, and CanEntityMoveUp and
            // CanEntityMoveDown read SelectedItems, which the view binds; until that binding is
            // set, evaluating them would dereference null. They are asked again when the selected
            // index changes.
            MoveEntityUp = new DelegateCommand<object>(DoMoveEntityUp, CanEntityMoveUp).ObservesProperty(() => SelectedEntityIndex);
            MoveEntityDown = new DelegateCommand<object>(DoMoveEntityDown, CanEntityMoveDown).ObservesProperty(() => SelectedEntityIndex);

            BrowserState = browserState;
            ControlState = overviewBrowserState;

            m_resolver = resolver;
            m_referenceCollectionSource = referenceCollectionSource;
            m_entityCatalog = entityCatalog;
            m_logger = logger;
            m_errorSink = errorSink;

            EntityBasket = new MultipleChangeObservableCollection<EntityInBasketViewModel>();
            // The handler reruns the template matching on every basket change except during
            // Initialize, where m_isInitializing suppresses it.
            EntityBasket.CollectionChanged += EntityBasketCollectionChanged;
            AvailableOverviewTemplates = new MultipleChangeObservableCollection<TemplateReferenceViewModel>();
            AvailableOverviewTemplates.CollectionChanged += AvailableOverviewTemplatesCollectionChanged;
            // The full template list is the starting point; it is narrowed to matching templates
            // once entities are downloaded or the basket changes.
            AvailableOverviewTemplates.AddRange(referenceCollectionSource.TemplateReferences);
            ColumnsDropSourceHandler = new DragDropData<OverviewViewModel, EntityInBasketViewModel>(this);
            ColumnsDropTargetHandler = new DragDropData<OverviewViewModel, EntityInBasketViewModel>(this);

            DialogTitle = "Create overview";
            ((IView<OverviewViewModel>)view).Model = this;
        }

        /// <summary>
        /// Gets or sets the selected items. Is bound from XAML.
        /// </summary>
        public IList SelectedItems { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="definition">The definition.</param>
        /// <param name="oleObject">The OLE object.</param>
        /// <param name="taskPerformer">The task performer.</param>
        /// <param name="window">The excel window</param>
        public void Initialize(IOverviewDataStoreDefinition definition, [AllowNull] IOleObjectFacade oleObject, TaskPerformer taskPerformer, IExcelWindowFacade window)
        {
            m_taskPerformer = taskPerformer ?? throw new ArgumentNullException(nameof(taskPerformer));
            m_definition = definition ?? throw new ArgumentNullException(nameof(definition));
            // While this flag is set, property-change notifications and both collection-changed
            // handlers are suppressed, so setting the template and title here raises no UI
            // updates.
            m_isInitializing = true;
            m_oleObject = oleObject;
            m_window = window;
            try
            {
                SetSelectedTemplate(definition);
                if (m_definition.Entities != null && m_definition.Entities.Count > 0)
                {
                    DialogTitle = "Edit overview";
                    // Download is async void and returns at its first await, so the finally block
                    // clears m_isInitializing before the entities arrive; the basket additions
                    // made later are not suppressed.
                    Download(m_definition.Entities.AsReadOnlyCollection(), true);
                }

                // A definition that cannot select a target is an existing overview being edited,
                // so the button reads as an update.
                OkButtonText = m_definition.CanSelectTarget ? "_Add" : "U_pdate";
            }
            finally
            {
                m_isInitializing = false;
            }
            OnPropertyChanged(string.Empty);
        }

        private void SetSelectedTemplate(IOverviewDataStoreDefinition definition)
        {
            foreach (var templateReferenceViewModel in m_referenceCollectionSource.TemplateReferences)
            {
                if (templateReferenceViewModel.Source.Equals(definition.TemplateSource, StringComparison.OrdinalIgnoreCase))
                {
                    SelectedTemplate = templateReferenceViewModel;
                    break;
                }
            }

            // With no matching source, the first available template is used and a warning
            // reported; with no templates at all an error is reported and SelectedTemplate stays
            // null.
            if (SelectedTemplate == null)
            {
                if (m_referenceCollectionSource.TemplateReferences.Count == 0)
                {
                    m_errorSink.ReportError("Unable to load template references.");
                    return;
                }

                m_errorSink.ReportWarning("Unable to load template {0}, please contact Quanovel support.", definition.TemplateSource);
                SelectedTemplate = m_referenceCollectionSource.TemplateReferences.First();
            }
        }

        /// <summary>
        /// Gets or sets the title of this dialog.
        /// </summary>
        public string DialogTitle { get; set; }

        /// <summary>
        /// Gets the text for the OK button.
        /// </summary>
        public string OkButtonText { get; private set; }

        /// <summary>
        /// Gets the index of the selected entity.
        /// </summary>
        /// <value>The index of the selected entity.</value>
        public int SelectedEntityIndex
        {
            get
            {
                return m_selectedEntityIndex;
            }

            set
            {
                if (value != m_selectedEntityIndex)
                {
                    m_selectedEntityIndex = value;
                    OnPropertyChanged(nameof(SelectedEntityIndex));
                }
            }
        }

        /// <summary>
        /// Gets the command to move the currently selected entity.
        /// </summary>
        /// <value>The move entity command.</value>
        public ICommand MoveEntityUp { get; }

        /// <summary>
        /// Determines whether the entity can move up.
        /// </summary>
        /// <param name="parameter">not used.</param>
        /// <returns><c>true</c> if entity can move up; otherwise, <c>false</c>.</returns>
        private bool CanEntityMoveUp(object parameter)
        {
            // For example, index 0 cannot move up, and a multi-selection disables the command even
            // when the index is valid.
            return SelectedEntityIndex > 0 && SelectedItems.Count == 1;
        }

        /// <summary>
        /// Moves the selected entity up.
        /// </summary>
        /// <param name="parameter">not used.</param>
        private void DoMoveEntityUp(object parameter)
        {
            // Post-decrement: selectedIndex holds the old position, while the property now holds
            // the new one, e.g. 3 becomes 2 and MoveEntity(3, 2) is called.
            int selectedIndex = SelectedEntityIndex--;
            MoveEntity(selectedIndex, SelectedEntityIndex);
        }

        /// <summary>
        /// Gets the command to move the currently selected entity.
        /// </summary>
        /// <value>The move entity command.</value>
        public ICommand MoveEntityDown { get; }

        /// <summary>
        /// Determines whether the entity can move down.
        /// </summary>
        /// <param name="parameter">not used.</param>
        /// <returns><c>true</c> if entity can move down; otherwise, <c>false</c>.</returns>
        private bool CanEntityMoveDown(object parameter)
        {
            // For example, with 4 items only indices 0 to 2 can move down.
            return SelectedEntityIndex + 1 < EntityBasket.Count && SelectedItems.Count == 1;
        }

        /// <summary>
        /// Moves the selected entity down.
        /// </summary>
        /// <param name="parameter">not used.</param>
        private void DoMoveEntityDown(object parameter)
        {
            // Post-increment: selectedIndex is the old position and the property the new one, e.g.
            // MoveEntity(1, 2).
            int selectedIndex = SelectedEntityIndex++;
            MoveEntity(selectedIndex, SelectedEntityIndex);
        }

        /// <summary>
        /// Moves an entity to a new index.
        /// </summary>
        /// <param name="oldIndex">The old index.</param>
        /// <param name="newIndex">The new index.</param>
        public void MoveEntity(int oldIndex, int newIndex)
        {
            // An out-of-range target is ignored without changing the basket or the selection;
            // oldIndex is not checked and must be a valid index.
            if (newIndex < 0 || newIndex >= EntityBasket.Count)
            {
                return;
            }

            var selectedItem = EntityBasket[oldIndex];
            // Remove then insert raises two collection changes, so template matching runs twice
            // per move.
            EntityBasket.RemoveAt(oldIndex);

            EntityBasket.Insert(newIndex, selectedItem);

            SelectedEntityIndex = newIndex;
        }

        /// <summary>
        /// Gets the close command.
        /// </summary>
        public ICommand CloseCommand { get; }

        /// <summary>
        /// Method to execute when the close command is executed.
        /// </summary>
        /// <param name="result">Whether we should run the tasks routine.</param>
        private void ExecuteClose(bool? result)
        {
            // Tasks run only on confirmation with a template and at least one entity; otherwise
            // the dialog closes with the given result, and null counts as cancelled.
            if (result == true
                && SelectedTemplate != null
                && EntityBasket.Count > 0)
            {
                PrepareDataStore();

                // The dialog's result becomes the task outcome, so a failed run closes it as not
                // confirmed.
                result = m_taskPerformer.PerformTasks(m_definition, m_window);
            }

            View.Close(result == true);
        }

        /// <summary>
        /// Prepares the data store.
        /// </summary>
        private void PrepareDataStore()
        {
            // Output settings are created lazily, so the position is saved only if the view has
            // read OutputSettings.
            m_outputSettings?.Position.Save();

            // The stored entity list is rebuilt in basket order, so a reorder in the dialog
            // becomes the saved order.
            m_definition.Entities.Clear();
            foreach (var entityInBasketViewModel in EntityBasket)
            {
                m_definition.Entities.Add(entityInBasketViewModel.Entity.PrimaryName);
            }

            m_definition.TemplateSource = SelectedTemplate.Source;
            m_definition.MultipleEntityParameter = SelectedTemplate.Definition.Parameter.Multiple;
        }

        /// <summary>
        /// Saves the state of the view to the appropriate settings.
        /// </summary>
        public void SaveState()
        {
            ControlState.Save();
        }

        /// <summary>
        /// Gets the select entities command.
        /// </summary>
        public ICommand SelectEntitiesCommand { get; }

        /// <summary>
        /// Executes the select entities command.
        /// </summary>
        /// <param name="commandParameter">The command parameter.</param>
        private void ExecuteSelectEntities(object commandParameter)
        {
            if (commandParameter == null)
            {
                return;
            }

            // Earlier selections are discarded even if the new parameter yields no descriptions.
            m_selectedEntities.Clear();

            var provideResult = EntityHelper.GetEntityDescriptions(commandParameter);
            if (provideResult.Count == 0)
            {
                return;
            }

            var entityData = new List<IEntityData>();
            var names = new List<string>();

            foreach (var value in provideResult)
            {
                // Descriptions that already carry entity data are kept as they are; only bare
                // identifiers are fetched by primary name.
                if (value is IEntityData ed)
                {
                    entityData.Add(ed);
                }
                else
                {
                    names.Add(value.PrimaryName);
                }
            }

            m_selectedEntities.AddRange(entityData);
            if (names.Count > 0)
            {
                // false sends the downloaded entities to the pending selection instead of the
                // basket.
                Download(names, false);
            }
        }

        /// <summary>
        /// Gets the add entity to basket command.
        /// </summary>
        public ICommand AddEntityToBasketCommand { get; }

        /// <summary>
        /// Executes the add entity to basket command.
        /// </summary>
        /// <param name="commandParameter">The command parameter.</param>
        private void ExecuteAddEntityToBasket(object commandParameter)
        {
            List<string> names = new List<string>();
            // A single identifier is added straight to the basket after download; otherwise the
            // pending selection from ExecuteSelectEntities is added.
            if (commandParameter is IEntityIdentifier ei)
            {
                names.Add(ei.PrimaryName);

                Download(names, true);
            }
            else
            {
                if (m_selectedEntities == null || m_selectedEntities.Count == 0)
                {
                    return;
                }

                AddEntitiesToBasket(m_selectedEntities.Select(e => m_resolver.Resolve<EntityInBasketViewModel>().Initialize(e)));
            }

            // Runs before an async download finishes, so only the entities already pending are
            // cleared.
            m_selectedEntities.Clear();
        }

        private async void Download(IReadOnlyCollection<string> primaryNames, bool targetEntityBasket)
        {
            // Must run on the UI thread, since the continuation after the await touches bound
            // collections.
            TaskUtilities.VerifyAccess();

            if (primaryNames.Count == 0)
            {
                return;
            }

            // A request made while another download runs is dropped, not queued.
            if (IsDownloading)
            {
                return;
            }

            IsDownloading = true;
            // ConfigureAwait(true) brings the continuation back to the UI thread so the
            // collections can be modified.
            List<IEntity> downloadedEntities;
            try
            {
                downloadedEntities = (await DoDownload(primaryNames).ConfigureAwait(true)).ToList();
            }
            catch (Exception exception)
            {
                // A failed load is reported and ends this download, so later downloads still run.
                m_errorSink.ReportError(exception, "Unable to download entities.");
                IsDownloading = false;
                return;
            }

            if (targetEntityBasket)
            {
                var vm = new List<EntityInBasketViewModel>();
                foreach (var entity in downloadedEntities)
                {
                    var item = m_resolver.Resolve<EntityInBasketViewModel>().Initialize(entity);
                    if (SelectedTemplate != null)
                    {
                        item.PerformTemplateMatch(SelectedTemplate.Definition);
                    }

                    vm.Add(item);
                }

                AddEntitiesToBasket(vm);
            }
            else
            {
                m_selectedEntities.AddRange(downloadedEntities);
            }

            PerformTemplateMatches();
            IsDownloading = false;
        }

        private async Task<IReadOnlyCollection<IEntity>> DoDownload(IReadOnlyCollection<string> names)
        {
            var downloadedEntities = new List<IEntity>();
            var downloader = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(names, CalculationContext.RootInstance)).ConfigureAwait(false);
            // Failed loads are reported one by one and left out; the rest still come back.
            foreach (DownloadResult<IEntity> downloadResult in downloader)
            {
                if (downloadResult.Data == null)
                {
                    m_errorSink.ReportError(downloadResult.DownloadError);
                }
                else
                {
                    downloadedEntities.Add(downloadResult.Data);
                }
            }

            return downloadedEntities;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is downloading.
        /// </summary>
        /// <value><c>true</c> if this instance is downloading; otherwise, <c>false</c>.</value>
        public bool IsDownloading
        {
            get
            {
                return m_isDownloading;
            }

            set
            {
                if (value != m_isDownloading)
                {
                    m_isDownloading = value;
                    OnPropertyChanged(nameof(IsDownloading));
                }
            }
        }

        /// <summary>
        /// Gets the output settings.
        /// </summary>
        /// <value>The output settings.</value>
        public OverviewDataStoreDefinitionViewModel OutputSettings
        {
            get
            {
                if (m_outputSettings == null)
                {
                    // Built on first read from the definition current at that time, so it must not
                    // be read before Initialize.
                    m_outputSettings = m_resolver.Resolve<OverviewDataStoreDefinitionViewModel>().Initialize(m_definition, m_oleObject, m_window);
                }

                return m_outputSettings;
            }
        }

        /// <summary>
        /// Gets or sets the selected template.
        /// </summary>
        public TemplateReferenceViewModel SelectedTemplate
        {
            get
            {
                return m_selectedTemplate;
            }

            set
            {
                if (!ReferenceEquals(value, m_selectedTemplate))
                {
                    m_selectedTemplate = value;
                    OnPropertyChanged(nameof(SelectedTemplate));
                }
            }
        }

        /// <summary>
        /// Gets a collection of overview template.
        /// </summary>
        public MultipleChangeObservableCollection<TemplateReferenceViewModel> AvailableOverviewTemplates { get; }

        private void AvailableOverviewTemplatesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_isInitializing)
            {
                return;
            }

            if (AvailableOverviewTemplates.Count == 0)
            {
                return;
            }

            // The current choice is replaced with the first template only when it is no longer
            // among the available ones.
            if (!AvailableOverviewTemplates.Contains(SelectedTemplate) || SelectedTemplate == null)
            {
                SelectedTemplate = AvailableOverviewTemplates.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the entities in basket.
        /// </summary>
        public MultipleChangeObservableCollection<EntityInBasketViewModel> EntityBasket { get; }

        /// <summary>
        /// Adds a collection of viewmodels to the entities in basket collection.
        /// </summary>
        /// <param name="viewModels">The view models.</param>
        public void AddEntitiesToBasket(IEnumerable<EntityInBasketViewModel> viewModels)
        {
            var list = new List<EntityInBasketViewModel>();
            int index = 0;
            foreach (EntityInBasketViewModel entity in viewModels)
            {
                // Contains uses the view model's equality, so an entity added twice is kept once.
                if (!EntityBasket.Contains(entity))
                {
                    // New items are numbered after the existing ones, e.g. with 3 in the basket
                    // two new items get 3 and 4.
                    entity.DisplayIndex = EntityBasket.Count + index++;
                    list.Add(entity);
                }
            }

            if (list.Count > 0)
            {
                EntityBasket.AddRange(list);
            }
        }

        private void EntityBasketCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_isInitializing)
            {
                return;
            }

            PerformTemplateMatches();
        }

        private void PerformTemplateMatches()
        {
            HashSet<TemplateReferenceViewModel> list = new HashSet<TemplateReferenceViewModel>();
            foreach (var templateReferenceViewModel in m_referenceCollectionSource.TemplateReferences)
            {
                foreach (var entity in EntityBasket)
                {
                    // A template qualifies when at least one basket entity matches it; the break
                    // avoids checking the rest.
                    if (templateReferenceViewModel.Definition.Matcher.DoMetaAttributesMatch(entity.Entity.MetaAttributes))
                    {
                        list.Add(templateReferenceViewModel);
                        break;
                    }
                }

                // Pending selected entities also qualify templates, so offers reflect entities not
                // yet in the basket.
                foreach (var entity in m_selectedEntities)
                {
                    if (templateReferenceViewModel.Definition.Matcher.DoMetaAttributesMatch(entity.MetaAttributes))
                    {
                        list.Add(templateReferenceViewModel);
                        break;
                    }
                }
            }

            // Clearing the collection fires its handler, which could change the selection, so the
            // choice is restored before the new list is added.
            var tempTemplate = SelectedTemplate;
            AvailableOverviewTemplates.Clear();
            SelectedTemplate = tempTemplate;
            AvailableOverviewTemplates.AddRange(list);
        }

        /// <summary>
        /// Gets the browser state.
        /// </summary>
        public IEntityBrowserState BrowserState { get; }

        /// <summary>
        /// Gets the control state.
        /// </summary>
        public IOverviewBrowserState ControlState { get; }

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="args">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            // During initialization, base notifications and the per-entity template matching are
            // both skipped.
            if (m_isInitializing)
            {
                return;
            }

            base.OnPropertyChanged(args);

            if (args.PropertyName == nameof(SelectedTemplate) && SelectedTemplate != null)
            {
                foreach (var entity in EntityBasket)
                {
                    // Every basket entity is matched again against the newly chosen template.
                    entity.PerformTemplateMatch(SelectedTemplate.Definition);
                }
            }
        }

        /// <summary>
        /// Gets the drop source handler.
        /// </summary>
        public IDropSource ColumnsDropSourceHandler { get; }

        /// <summary>
        /// Gets the drop target handler.
        /// </summary>
        public IDropTarget ColumnsDropTargetHandler { get; }

        /// <summary>
        /// Retrieves an item by it's ID.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The item.</returns>
        EntityInBasketViewModel IDragDropOwner<EntityInBasketViewModel>.GetItemById(string id)
        {
            foreach (var item in EntityBasket)
            {
                if (((IDragDropItem)item).Id.Equals(id, StringComparison.Ordinal))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets target index.
        /// </summary>
        /// <param name="target">The target</param>
        /// <param name="location">The drop insert location.</param>
        /// <returns>The target index.</returns>
        int IDragDropOwner<EntityInBasketViewModel>.GetTargetIndex(EntityInBasketViewModel target, DropInsertLocation location)
        {
            // The insert location is ignored; the drop index is the target's own position, or -1
            // when it is absent.
            return EntityBasket.IndexOf(a => a.Equals(target));
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        ObservableCollection<EntityInBasketViewModel> IDragDropOwner<EntityInBasketViewModel>.Items
        {
            get
            {
                return EntityBasket;
            }
        }

        /// <summary>
        /// Gets or sets the current item.
        /// </summary>
        public EntityInBasketViewModel CurrentItem { get; set; }

        /// <summary>
        /// Gets a value indicating whether the item is a valid target.
        /// </summary>
        bool IDragDropOwner<EntityInBasketViewModel>.IsValidTarget(EntityInBasketViewModel source, EntityInBasketViewModel target)
        {
            // Any item may be dropped on any other.
            return true;
        }

        /// <summary>
        /// Called when dropped.
        /// </summary>
        /// <param name="source">The source.</param>
        void IDragDropOwner<EntityInBasketViewModel>.OnDropped(EntityInBasketViewModel source)
        {
        }
    }
}
