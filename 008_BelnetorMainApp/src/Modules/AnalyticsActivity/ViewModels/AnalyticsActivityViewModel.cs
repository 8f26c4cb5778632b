/*
 * Drives the analytics side panel. Entities picked in its browse, search and list tabs go into the
 * active document. When no document is open, picking an entity creates one. AddHelper owns the
 * selected tab index. Shell messages and Prism events move that index to the search, browse or
 * document tabs. Changes to the index also toggle which button sets are shown. The model keeps its
 * own copy of the collection's active document. It re-hooks a state listener whenever the active
 * document changes, so the CanAddEntity and CanAddEntities flags follow document readiness and the
 * current selection.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Lists;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using ZallaRen.WpfClient.Modules.MruBrowser;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using ZallaRen.Communication;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public sealed partial class AnalyticsActivityViewModel : ViewModel<IView<AnalyticsActivityViewModel>>,
        IActivityViewModel,
        IHeaderInfoProvider<ExtendedHeader>,
        IRecipient<ActivateAnalyticsSearchEvent>
    {
        /// <summary>
        /// Indices into AddHelper.SelectedTabIndex. The tab logic below compares against these
        /// values, so they must match the tab order of the view.
        /// </summary>
        const int BrowseTab = 0;
        const int SearchTab = 1;
        const int ListTab = 4;
        const int RecentSeriesTab = 5;
        const int AllDocumentsTab = 6;
        const int OpenDocumentsTab = 7;
        const int InitialTab = 8;

        readonly IActivityManager m_activityManager;
        readonly IErrorSink m_errorSink;
        readonly IDocumentCollection m_documents;
        readonly IProgressTrackerController m_progressTrackerController;
        readonly IUsageCounter m_usageCounter;

        readonly Activity m_activity;
        public ExtendedHeader HeaderInfo { get; } = new ExtendedHeader
        {
            Title = "Analytics",
            ToolTip = "Analyze data",
            IconicBrushId = "AnalyticsIconicBrush"
        };

        [ObservableProperty]
        bool showAmplifyButton;

        public AnalyticsActivityViewModel(
            IView<AnalyticsActivityViewModel> view,
            Activity activity,
            IActivityManager activityManager,
            IErrorSink errorSink,
            IDocumentCollection documents,
            IEventAggregator eventAggregator,
            IProgressTrackerController progressTracker,
            IResetManager resetManager,
            IAccountRoleSource accountRoleSource,
            IUsageCounter usageCounter,
            AnalyticsActivityState state,
            ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel.AvailableMacrosForMultipleEntitiesProviderViewModel availableMacrosForMultiple)
            : base(view)
        {
            m_activity = activity;
            m_activityManager = activityManager;
            m_errorSink = errorSink;
            m_documents = documents;
            m_progressTrackerController = progressTracker;
            m_usageCounter = usageCounter;
            State = state;

            // The shell and the activity send these as messages (WeakReferenceMessenger).
            WeakReferenceMessenger.Default.Register<AnalyticsActivityViewModel, DocumentBrowserExpandOpenDocumentEvent>(this, (r, _) => r.ExecuteSwitchToOpenDocuments());
            WeakReferenceMessenger.Default.Register<AnalyticsActivityViewModel, DocumentBrowserLocateInTreeEvent>(this, (r, m) => r.ExecuteLocateDocumentInTree(m));
            WeakReferenceMessenger.Default.Register<AnalyticsActivityViewModel, DocumentBrowserNavigateToDirectoryEvent>(this, (r, m) => r.ExecuteNavigateToDirectory(m));

            // AddHelper receives the two callbacks that actually add entities and create lists.
            // This model only decides where those entities go.
            AddHelper = new AddAndShowMacrosHelper(
                eventAggregator,
                InitialTab,
                availableMacrosForMultiple,
                ExecuteAddEntities,
                ExecuteCreateChildList,
                State,
                false,
                true);
            // The recent-series tab is told to initialize both when it is already selected at
            // startup and whenever it is selected later.
            if (AddHelper.SelectedTabIndex == RecentSeriesTab)
                eventAggregator.GetEvent<ForceRecentExpressionInitializeEvent>().Publish();
            AddHelper.Observe(nameof(AddHelper.SelectedTabIndex), () =>
            {
                OnPropertyChanged(nameof(ShowEntitiesButtons));
                OnPropertyChanged(nameof(ShowListEntitiesButtons));
                if (AddHelper.SelectedTabIndex == RecentSeriesTab)
                    eventAggregator.GetEvent<ForceRecentExpressionInitializeEvent>().Publish();
            });

            eventAggregator.GetEvent<ExpandTreeEvent>().Subscribe(HandleExpandTree);
            eventAggregator.GetEvent<PerformTextSearchEvent>().Subscribe(HandleSearchForEntitySeries);

            ActiveDocument = m_documents.ActiveDocument;
            if (ActiveDocument != null)
                ActiveDocument.PropertyChanged += DocumentChanged;

            // The change handler is moved from the old document to the new one. Without the
            // detach, a replaced document would keep raising CanAddEntity updates for this panel.
            m_documents.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName != nameof(IDocumentCollection.ActiveDocument))
                    return;
                if (ActiveDocument != null)
                    ActiveDocument.PropertyChanged -= DocumentChanged;
                ActiveDocument = m_documents.ActiveDocument;
                if (ActiveDocument != null)
                    ActiveDocument.PropertyChanged += DocumentChanged;
                OnPropertyChanged(nameof(CanAddEntity));
                OnPropertyChanged(nameof(CanAddEntities));
            };

            AddHelper.Observe(nameof(AddHelper.AnySelected), () => OnPropertyChanged(nameof(CanAddEntities)));

            LoadHasPublishedAssetFeature(resetManager, accountRoleSource);

            WeakReferenceMessenger.Default.Register<ActivateAnalyticsSearchEvent>(this);
            View.Model = this;
        }

        /// <summary>
        /// Waits for the reset manager's initialization before asking about the feature. Any
        /// failure is swallowed, which leaves ShowAmplifyButton false.
        /// </summary>
        async void LoadHasPublishedAssetFeature(IResetManager resetManager, IAccountRoleSource accountRoleSource)
        {
            try
            {
                await resetManager.InitializationAwaitable.ConfigureAwait(false);
                ShowAmplifyButton = accountRoleSource.HasAccess("FeaturePublishAsset");
            }
            catch { }
        }

        void ExecuteLocateDocumentInTree(object obj)
        {
            AddHelper.SelectedTabIndex = AllDocumentsTab;
        }

        void ExecuteNavigateToDirectory(object obj)
        {
            m_activityManager.Activate(Activity);
            AddHelper.SelectedTabIndex = AllDocumentsTab;
        }

        void ExecuteSwitchToOpenDocuments()
        {
            AddHelper.SelectedTabIndex = OpenDocumentsTab;
        }

        /// <summary>
        /// Only a change to the document's State matters here, because readiness is part of
        /// CanAddEntity.
        /// </summary>
        void DocumentChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IDocument.State))
            {
                OnPropertyChanged(nameof(CanAddEntity));
                OnPropertyChanged(nameof(CanAddEntities));
            }
        }

        /// <summary>
        /// The text-search event is broadcast with a target activity, so payloads meant for other
        /// activities are ignored. The search region is expected to hold exactly one active view,
        /// because Single throws otherwise. The previous search text and filters are cleared before
        /// the new search runs.
        /// </summary>
        void HandleSearchForEntitySeries(PerformTextSearchPayload payload)
        {
            if (payload.Activity != Activity)
                return;

            IRegionManager regionManager = RegionManager.GetRegionManager((DependencyObject)View);
            Activity.IsMaximized = false;
            if (regionManager.Regions["AnalyticsSearchBrowser"].ActiveViews.Single() is
                GenericSearchActivityViewModel tab)
            {
                AddHelper.SelectedTabIndex = SearchTab;
                tab.SearchSuggestion.SearchText = string.Empty;
                tab.Filtering.ClearCommand.Execute(null);
                tab.HandleSearchForEntitySeries(payload);
            }
        }

        /// <summary>
        /// Acts only while this activity is current. The panel is un-maximized and switched to the
        /// browse tab. The tree is then expanded to the payload's root and the primary name is
        /// selected.
        /// </summary>
        void HandleExpandTree(ExpandTreePayload obj)
        {
            if (m_activityManager.Current != Activity)
                return;

            IRegionManager regionManager = RegionManager.GetRegionManager((DependencyObject)View);
            Activity.IsMaximized = false;
            if (regionManager.Regions["TimeSeriesBrowser"].ActiveViews.Single() is
                IView<IEntityBrowseViewModel> browser)
            {
                AddHelper.SelectedTabIndex = BrowseTab;
                IEntityBrowseViewModel model = browser.Model;
                model?.ExpandToPath(obj.Root);
                model?.SelectPrimaryName(obj.PrimaryName);
            }
        }

        bool IsEmbedded(AnalyticsDocument document)
        {
            return document != null && (document.ManuscriptData.UsesEmbeddedSeries || document.ManuscriptData.UsesEmbeddedLists);
        }

        /// <summary>
        /// Since &amp;&amp; binds tighter than ||, this reads as "no document, or (Ready and not
        /// embedded)". With no document open, adding is allowed because ExecuteAddEntities then
        /// creates one. A Ready document that uses embedded series or lists blocks adding.
        /// </summary>
        public bool CanAddEntity =>
            m_documents.ActiveDocument == null ||
            m_documents.ActiveDocument.State == DocumentState.Ready && !IsEmbedded(m_documents.ActiveDocument as AnalyticsDocument);

        public bool CanAddEntities => AddHelper.AnySelected && CanAddEntity;

        /// <summary>
        /// The list, all-documents and open-documents tabs hide the entity buttons. The list tab
        /// shows its own buttons through ShowListEntitiesButtons instead.
        /// </summary>
        public bool ShowEntitiesButtons
        {
            get
            {
                switch (AddHelper.SelectedTabIndex)
                {
                    case ListTab:
                    case AllDocumentsTab:
                    case OpenDocumentsTab:
                        return false;
                    default:
                        return true;
                }
            }
        }

        public bool ShowListEntitiesButtons => AddHelper.SelectedTabIndex == ListTab;

        /// <summary>
        /// Write-only property. Each tab selection counts one usage event keyed by the tab header
        /// text.
        /// </summary>
        public TabItem SelectedBrowseTab
        {
            set
            {
                if (value != null)
                    m_usageCounter.Increment("Analytics.BrowseTab.Select." + value.Header);
            }
        }

        public AddAndShowMacrosHelper AddHelper { get; }

        /// <summary>
        /// There are three outcomes. With no active document, a new one is created from the
        /// entities and shown with progress. With a document that is not Ready, the call is ignored
        /// silently. Otherwise the entities go to an analytics document or a template binder. Any
        /// other document type receives nothing. The usage event records the source of the first
        /// entity that carries source information, or null.
        /// </summary>
        void ExecuteAddEntities(IEnumerable<IEntityIdentifier> entities)
        {
            if (entities == null || !entities.Any())
                return;

            if (ActiveDocument == null)
            {
                try
                {
                    Task[] tasks = { m_activity.CreateNew(entities, false, CancellationToken.None) };
                    m_progressTrackerController.Await(tasks.Single(), null, "Creating document");
                    m_usageCounter.Increment(
                        "MainApp.AnalyticsActivity.AddEntity",
                        entities.OfType<IEntitySourceInformation>().FirstOrDefault()?.Source.ToString());
                }
                catch (Exception ex)
                {
                    m_errorSink.ReportError(ex, "Failed to create new document");
                }
                return;
            }
            if (ActiveDocument.State != DocumentState.Ready)
                return;
            try
            {
                if (ActiveDocument is AnalyticsDocument analytics)
                {
                    analytics.AddExpressions(entities.ToList());
                }
                else if (ActiveDocument is TemplateBinderDocument binder)
                {
                    binder.ManuscriptView.AddTemplateExpressions(entities.ToList(), AddOption.Append);
                }
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Error adding series");
            }
        }

        /// <summary>
        /// An empty document is created first when none is active. Its progress can be cancelled,
        /// and errors caused by a user cancel are not reported. ActiveDocument is then checked
        /// again, because the collection's handler updates it and creation may have failed.
        /// </summary>
        void ExecuteCreateChildList(IEnumerable<IEntityIdentifier> regions)
        {
            if (ActiveDocument == null)
            {
                CancellationTokenSource cts = new CancellationTokenSource();
                try
                {
                    Task[] task = { m_activity.CreateNew(Array.Empty<IEntityIdentifier>(), false, cts.Token) };
                    m_progressTrackerController.Await(task.Single(), cts, "Creating document");
                }
                catch (Exception ex)
                {
                    if (!cts.IsCancellationRequested)
                        m_errorSink.ReportError(ex, "Failed to create new document");
                }
            }

            if (ActiveDocument == null || ActiveDocument.State != DocumentState.Ready)
                return;

            // Child lists can only be created through an analytics document's view model. Any
            // other document type ends the call here.
            if (!(ActiveDocument.Resolver.Resolve<IDocumentViewModel>(ActiveDocument.DocumentType) is
                AnalyticsDocumentViewModel analyticsViewModel))
                return;
            try
            {
                IMyListCatalog catalog = ActiveDocument.Resolver.Resolve<IMyListCatalog>();
                // Only items that are list files contribute paths, and other selected entities are
                // ignored. Loaded results that are not list properties are dropped. Each remaining
                // list is copied field by field into a new ListProperties, including its channels.
                List<Mri> lists =
                    regions.OfType<MyListsFileItemViewModelBase>().Select(l => l.Path).ToList();
                CancellationTokenSource cts = new CancellationTokenSource();
                List<ListProperties> parameters =
                    m_progressTrackerController
                        .Await(catalog.LoadLists(lists, CachePreference.DownloadIfExpired, cts.Token),
                            cts, "Preparing to create document list(s)...")
                        .Select(l => l.Result())
                        .OfType<ZallaRen.AnalyticsProperties.Lists.MyListProperties>()
                        .Select(l =>
                        {
                            ListProperties properties = new ListProperties
                            {
                                Id = l.Id,
                                Name = l.Name,
                                Description = l.Description,
                                KeyType = l.KeyType,
                                Source = l.Source,
                                SourceId = l.SourceId
                            };
                            properties.Channels.AddRange(l.Channels);
                            return properties;
                        })
                        .ToList();
                analyticsViewModel.CreateChildLists(parameters);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportUserError(ex, "Error when creating document lists");
            }
        }

        /// <summary>
        /// Handles the shell's request to open search. The panel is un-maximized so the search tab
        /// it selects is visible.
        /// </summary>
        public void Receive(ActivateAnalyticsSearchEvent message)
        {
            Activity.IsMaximized = false;
            AddHelper.SelectedTabIndex = SearchTab;
        }

        /// <summary>
        /// Cached copy of the collection's active document, kept so the state handler can be
        /// detached from the right instance. CanAddEntity reads the collection directly instead.
        /// </summary>
        IDocument ActiveDocument { get; set; }

        public IActivity Activity => m_activity;
        public AnalyticsActivityState State { get; }
        /// <summary>
        /// The activity contributes no main menu or toolbar.
        /// </summary>
        public object MainMenu => null;
        public object ToolBar => null;
    }
}
