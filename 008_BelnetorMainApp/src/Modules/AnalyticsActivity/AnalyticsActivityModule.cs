/*
 * Wires the analytics activity into a Prism and Unity application. Prism calls RegisterTypes
 * first, which fills a child container made in the constructor with the activity's views, dialogs,
 * controllers, document factories and registry-backed settings; some controllers and dialogs go
 * into the parent container instead. OnInitialized then sets up auto-recovery, resolves the
 * activity and adds its view to the activity region under a scoped region manager. It defers the
 * rest to HandleInitializationCompleted, which starts the document controller and calculator and
 * registers factories that build each browser panel on demand. Four of those panels share one
 * "selectseries" browser state.
 */
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses.AnalysisCache;
using ZallaRen.Analytics.Document;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.CentralDatabaseProvider.ViewModels;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.Binder.Views;
using ZallaRen.WpfClient.Modules.DocumentBrowser.ViewModels;
using ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels;
using ZallaRen.WpfClient.Modules.EntityBookmarks.ViewModel;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using ZallaRen.WpfClient.Modules.EntityFavorites;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.Modules.FileStore.Views;
using ZallaRen.WpfClient.Modules.OpenDocuments.ViewModels;
using ZallaRen.WpfClient.Modules.OpenDocuments.Views;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.Modules.SeriesEditor;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Modules.AnalyticsActivity.Actions;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.Views;
using Belnetor.MainApp.Modules.Common;
using Belnetor.MainApp.Modules.MyListsActivity;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Belnetor.MainApp.Modules.RecentExpressions;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    /// <summary>
    /// Prism module whose registrations and resolutions go mostly through its own child container,
    /// so per-activity singletons stay separate from those of other activities.
    /// </summary>
    public sealed class AnalyticsActivityModule : IModule
    {
        private readonly IRegionManager m_regionManager;
        private readonly IActivityManager m_activityManager;
        private readonly IResetManager m_resetManager;
        private readonly ISettingsRepository m_settingsRepository;
        private readonly IDocumentFactoryContainer m_documentFactory;
        /// <summary>
        /// Kept for registrations that must also be visible outside this module: anything
        /// registered here can be resolved from m_container and from every other child of the same
        /// container.
        /// </summary>
        private readonly IUnityContainer m_parentContainer;
        /// <summary>
        /// Child of m_parentContainer. Its ContainerControlledLifetimeManager registrations give
        /// one instance per child container, so services such as the document collection and
        /// calculator belong to this activity only.
        /// </summary>
        private readonly IUnityContainer m_container;

        public AnalyticsActivityModule(
            IUnityContainer container,
            IRegionManager regionManager,
            IActivityManager activityManager,
            IResetManager resetManager,
            ISettingsRepository settingsRepository,
            IDocumentFactoryContainer documentFactory)
        {
            m_regionManager = regionManager;
            m_activityManager = activityManager;
            m_resetManager = resetManager;
            m_settingsRepository = settingsRepository;
            m_documentFactory = documentFactory;
            m_parentContainer = container;
            // Must be created before RegisterTypes runs, because every registration there targets
            // this child.
            m_container = container.CreateChildContainer();
            // One resolver adapter per child container.
            m_container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Builds the registry key under which the auto-recovery settings for the analytics
            // documents are stored.
            var mainAppKey = RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "Analytics");
            const string root = "${LocalApplicationData}\\Quanovel Financial\\AutoRecovery\\Analytics";
            // Default value is the auto-recovery folder under the local application data path.
            // With removeIfDefault set to true, a stored value equal to this default is not kept.
            SettingsUtilities.RegisterRegistrySetting<IAutoRecoverySettings, AutoRecoverySettings>(
                m_settingsRepository, "Analytics", removeIfDefault: true,  mainAppKey, new Dictionary<string, object> { { "Path", root } });

            // The persistence and the recovery implementation each receive "Analytics" as a
            // partially injected constructor argument. Unity resolves the remaining parameters
            // itself. Both must be registered before the auto-recovery manager is resolved.
            m_container.RegisterType<IAutoRecoveryPersistence, AutoRecoveryPersistence>(
                new ContainerControlledLifetimeManager(),
                new PartialInjectionConstructor("Analytics"));
            m_container.RegisterType<IAutoRecovery, AutoRecoveryImplementation>(
                new ContainerControlledLifetimeManager(),
                new PartialInjectionConstructor("Analytics"));

            // IActivity maps to Activity, which RegisterTypes registered as a singleton, so this
            // call and the one in the auto-recovery manager registration yield the same activity
            // instance.
            var activity = m_container.Resolve<IActivity>();
            var activityViewModel = m_container.Resolve<AnalyticsActivityViewModel>();
            // Makes the view model known to the activity manager. CreateListsBrowser relies on the
            // same list to find the MyLists activity.
            m_activityManager.RegisterActivity(activityViewModel);
            // With createRegionManagerScope set to true, Region.Add returns a new scoped
            // IRegionManager. Registering that instance in the child container means later
            // IRegionManager resolutions here, such as the one in HandleInitializationCompleted,
            // register the browser regions inside the activity view's scope and not in the
            // shell's.
            m_container.RegisterInstance(m_regionManager
                .Regions["ActivityRegion"]
                .Add(activityViewModel.View, activity.Name, createRegionManagerScope: true));
            m_container.RegisterType<IDocumentController, DocumentController>(
                new ContainerControlledLifetimeManager(),
                new PartialInjectionConstructor("Document "));

            // Deferred to the reset manager, so the document controller, calculator and browser
            // regions are not touched until initialization is done.
            InitializationCompleted.Register(m_resetManager, HandleInitializationCompleted);
            // The activity is cast to IAutoSaveUser and passed with true as partial constructor
            // arguments. Start is called right after, so auto-recovery runs from module
            // initialization onward.
            m_container.RegisterType<IAutoRecoveryManager, AutoRecoveryManager>(
                new ContainerControlledLifetimeManager(),
                new PartialInjectionConstructor((IAutoSaveUser)m_container.Resolve<IActivity>(), true));
            m_container.Resolve<IAutoRecoveryManager>().Start();

            // Registered without a lifetime manager, so each resolution builds a new cache.
            m_container.RegisterType<AnalysisResultCache>();
        }

        /// <summary>
        /// The shared browser state is adjusted before anything resolves it for display. The time
        /// series, bookmarks, favorites and MRU panels all read this one instance, because the
        /// "selectseries" registration is container-controlled.
        /// </summary>
        private void HandleInitializationCompleted()
        {
            EntityBrowserSettings.ApplyVersionAdjustmentsOnState(m_container.Resolve<IEntityBrowserState>("selectseries"));

            // Run is called on the controller and calculator only here, after initialization has
            // completed. Both are singletons in the child container, so every later resolution
            // gets the running instance.
            m_container.Resolve<IDocumentController>().Run();
            m_container.Resolve<IDocumentCalculator>().Run();
            // Resolving the watcher is enough to create the singleton registered in RegisterTypes.
            // The returned reference is not kept.
            m_container.Resolve<OpenDocumentWatcher>();

            // This is the scoped region manager registered in OnInitialized. Each Create method is
            // a factory that Prism invokes when the named region needs its view, so the panels are
            // built lazily.
            m_container.Resolve<IRegionManager>()
                .RegisterViewWithRegion("TimeSeriesBrowser", CreateTimeSeriesBrowser)
                .RegisterViewWithRegion("AnalyticsSearchBrowser", CreateSearchBrowser)
                .RegisterViewWithRegion("FavoritesBrowser", CreateFavoritesBrowser)
                .RegisterViewWithRegion("BookmarksBrowser", CreateBookmarksBrowser)
                .RegisterViewWithRegion("ListsBrowser", CreateListsBrowser)
                .RegisterViewWithRegion("MruBrowser", CreateMruBrowser)
                .RegisterViewWithRegion("DocumentBrowser", CreateDocumentBrowser)
                .RegisterViewWithRegion("OpenDocuments", CreateOpenDocuments);
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Builds "MainApp" keys under "AnalyticsActivity\<name>". For example, "Settings"
            // becomes the key for "AnalyticsActivity\Settings".
            string GetRegistryKey(string name) =>
                RegistryHelper.FormatApplicationStateRegistryKey("MainApp", nameof(AnalyticsActivity) + "\\" + name);

            // Both interfaces map to the same controller class. There is no lifetime manager, so
            // each resolution creates a separate instance.
            m_parentContainer.RegisterType<IEditCalculatedSeriesController, EditCalculatedSeriesController>();
            m_parentContainer.RegisterType<ICalculatedSeriesLoader, EditCalculatedSeriesController>();
            m_parentContainer.RegisterType<IDocumentSeriesController, DocumentSeriesController>();
            // The document series dialog (opened by the controller above from a child of the parent
            // container) pastes observations and series from the clipboard.
            m_parentContainer.RegisterType<IClipboardDataProvider, ClipboardDataProvider>();
            m_parentContainer.RegisterType<IClipboardToObservationTransformer, ClipboardToObservationTransformer>();
            m_parentContainer.RegisterType<ISeriesListEmbeddedSeriesParser, SeriesListEmbeddedSeriesParser>();
            // The My calculated series panel's add and edit dialog (My templates builds that panel too).
            m_parentContainer.RegisterType<ICreateCalculatedSeriesController, CreateCalculatedSeriesController>();

            // One action source per child container.
            m_container.RegisterType<ZallaRen.Browse.Actions.IActionSource, ActionSource>(new ContainerControlledLifetimeManager());
            m_container.RegisterType<IView<AnalyticsActivityViewModel>, AnalyticsActivityView>();

            m_container.RegisterType<IView<DocumentCollectionViewModel>, DocumentCollectionView>();
            m_container.RegisterType<IDialogView<CreatePublishProfileViewModel>, CreatePublishProfileDialog>();
            m_container.RegisterType<IDialogView<ChartResourceRefreshDialogViewModel>, ChartResourceRefreshDialog>();
            // These window-position settings are stored under the dialog view model's name and a
            // per-dialog registry key.
            SettingsUtilities.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(m_settingsRepository,
                nameof(CreatePublishProfileViewModel), true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "AnalyticsActivity\\CreatePublishSizeFavorite"));
            SettingsUtilities.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(m_settingsRepository,
                nameof(ChartResourceRefreshDialogViewModel), true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "AnalyticsActivity\\ChartResourceRefreshDialog"));
            // Whether the analytics documents warn about their charts.
            SettingsUtilities.RegisterRegistrySetting<ZallaRen.WpfClient.Settings.IAnalyticsSettings, ZallaRen.WpfClient.Settings.AnalyticsSettings>(m_settingsRepository, true, GetRegistryKey("Settings"));

            // Singleton within the child container. HandleInitializationCompleted creates it.
            m_container.RegisterSingleton<OpenDocumentWatcher>();
            // Two factories are registered for AnalyticsDocument. This one is registered without a
            // name. The one for my calculated series is told apart by its factory's full type
            // name.
            m_documentFactory.Register<AnalyticsDocument>(
                new AnalyticsDocumentFactory(m_container));

            m_documentFactory.Register(
                new AnalyticsLinkDocumentFactory(m_container));
            m_documentFactory.Register(
                new PreviewBinderDocumentFactory(m_container));
            m_documentFactory.Register(
                new TemplateBinderDocumentFactory(m_container));
            m_documentFactory.Register<AnalyticsDocument>(typeof(MyCalculatedSeriesDocumentFactory).FullName,
                new MyCalculatedSeriesDocumentFactory(m_container));

            m_container.RegisterType<IView<ViewModels.MainMenuViewModel>, GenericView<ViewModels.MainMenuViewModel>>();
            m_container.RegisterType<IView<ViewModels.ToolBarViewModel>, GenericView<ViewModels.ToolBarViewModel>>();

            // The document collection and calculator are single per child container, so every view
            // model of this activity sees the same open documents.
            m_container.RegisterType<IDocumentCollection, DocumentCollection>(new ContainerControlledLifetimeManager());
            m_container.RegisterType<IDocumentCalculator, DocumentCalculator>(new ContainerControlledLifetimeManager());
            m_container.RegisterType<IView<DocumentBrowserViewModel>, DocumentBrowserView>();
            m_container.RegisterType<IView<OpenDocumentsViewModel>, OpenDocumentsView>();
            AnalysisViewRegistrations.Register(m_container, m_settingsRepository);

            // A named registration: "selectseries" must match the name used in
            // HandleInitializationCompleted and in the browser factories. A different name would
            // give a separate state object.
            SettingsUtilities.RegisterRegistrySettings<IEntityBrowserState, EntityBrowserSettings>(m_container,
                "selectseries", new ContainerControlledLifetimeManager(), removeIfDefault: true,
                RegistryHelper.FormatApplicationStateRegistryKey("MainApp", nameof(AnalyticsActivity) + "\\SelectSeries"));

            m_container.RegisterSingleton<AssetRefreshController>();

            // The singleton registration of the concrete class comes first. The two interface
            // mappings below then resolve to that one Activity, which is also the IAutoSaveUser
            // given to auto-recovery.
            m_container.RegisterSingleton<Activity>();
            m_container.RegisterType<IActivity, Activity>();
            m_container.RegisterType<IAnalyticsActivity, Activity>();
            m_container.RegisterType<IIndexBuilderImportFileHandler, IndexBuilderImportFileHandler>(new ContainerControlledLifetimeManager());

            // Container-controlled view state, so all analytics views in this activity share one
            // stored state.
            SettingsUtilities.RegisterRegistrySettings<IAnalyticsViewState, AnalyticsViewState>(m_container,
                new ContainerControlledLifetimeManager(), removeIfDefault: true,
                RegistryHelper.FormatApplicationStateRegistryKey("MainApp", nameof(AnalyticsActivity) + "\\ViewState"));

            // Until the user resizes the dialog, it opens at 1050 wide and 650 high.
            SettingsUtilities.RegisterRegistrySetting<ChangeDocumentRegionDialogState, ChangeDocumentRegionDialogState>(
                m_settingsRepository,
                typeof(ChangeDocumentRegionViewModel).Name, true,
                registryKeyName: RegistryHelper.FormatApplicationStateRegistryKey("MainApp", nameof(AnalyticsActivity) + "\\ChangeDocumentRegionDialog"),
                defaultSettings: new Dictionary<string, Object> { { "Height", 650.0 }, { "Width", 1050.0 } });

            // These region-change types go into the parent container, so callers resolving from
            // any child of it can use them.
            m_parentContainer.RegisterType<MultipleDocumentsChangeRegionDestinationViewModel>();
            SettingsUtilities.RegisterRegistrySettings<MultipleChangeDocumentRegionViewModelState>(m_parentContainer, new ContainerControlledLifetimeManager(),
                removeIfDefault: true, registryKeyName: nameof(AnalyticsActivity) + "\\MultipleChangeDocumentRegionDialog");

            SettingsUtilities.RegisterRegistrySettings<DocumentBrowserSettingsViewModel>(m_container, new ContainerControlledLifetimeManager(),
                removeIfDefault: true, registryKeyName: GetRegistryKey("DocumentBrowser"));
            m_container.RegisterType<IDocumentBrowserDefaultFolders, MainAppDocumentBrowserDefaultFolders>();

            // The variables editor receives the "Analytics" variable namespace through a partial
            // constructor.
            m_container.RegisterType<EditVariablesViewModel>(
                    new PartialInjectionConstructor(new VariableNamespace("Analytics")));
            m_parentContainer.RegisterType<IDialogView<ChangeDocumentRegionViewModel>, ChangeDocumentRegionDialog>();
            // One region-change controller for the parent container and all its children.
            m_parentContainer.RegisterSingleton<ChangeDocumentRegionController>();
            m_parentContainer.RegisterType<IMultipleDocumentsChangeRegionHelper, MultipleDocumentsChangeRegionHelper>();

            SettingsUtilities.RegisterRegistrySetting<CreateChartResourceDialogState, CreateChartResourceDialogState>(m_settingsRepository,
                nameof(CreateChartResourceViewModel), true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "AnalyticsActivity\\CreatePublishedAssetDialog"),
                defaultSettings: new Dictionary<string, Object> { { "Height", 600.0 }, { "Width", 800.0 } });

            m_container.RegisterType<IDialogView<CreateChartResourceViewModel>, CreateChartResourceView>();
            // The chart resource dialog of several charts (DocumentsToChartResourceViewModel) keeps
            // its state under the name its base passes.
            SettingsUtilities.RegisterRegistrySetting<BinderToChartResourceDialogState, BinderToChartResourceDialogState>(m_settingsRepository,
                "BinderToChartResourceViewModel", true, GetRegistryKey("BinderToChartResourceDialog"));
            // The dialog is registered against the base view model type, so any derived
            // chart-resource view model resolved through IDialogView of the base gets this view.
            m_container.RegisterType<IDialogView<BinderToChartResourceViewModelBase>, BinderToChartResourceView>();

            SettingsUtilities.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(m_settingsRepository,
                nameof(DocumentSeriesDialogViewModel), true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "AnalyticsActivity\\DocumentPropertiesDialog"),
                defaultSettings: new Dictionary<string, Object> { { "Height", 600.0 }, { "Width", 800.0 } });

            // This dialog's window-position setting above is registered under the
            // DocumentSeriesDialogViewModel name.
            m_container.RegisterType<IDialogView<DocumentSeriesDialogViewModel>, DocumentSeriesDialog>();

            SettingsUtilities.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(m_settingsRepository,
                nameof(CheckDataTermsViewModel), true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "AnalyticsActivity\\CheckDataTermsDialog"),
                defaultSettings: new Dictionary<string, Object> { { "Height", 600.0 }, { "Width", 800.0 } });

            m_container.RegisterType<IDialogView<CheckDataTermsViewModel>, CheckDataTermsDialog>();
            // No lifetime manager, so a new controller is built per resolution.
            m_container.RegisterType<ICheckDataTermsController, CheckDataTermsController>();

            SettingsUtilities.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(m_settingsRepository,
                typeof(EditDocumentPropertiesViewModel).FullName, true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "AnalyticsActivity\\DocumentPropertiesDialog"),
                defaultSettings: new Dictionary<string, Object> { { "Height", 400.0 }, { "Width", 400.0 } });

            m_container.RegisterType<IDialogView<EditDocumentPropertiesViewModel>, EditDocumentPropertiesDialog>();

            // The activity state is stored under the "ActivityState" key and shared within the
            // child container.
            SettingsUtilities.RegisterRegistrySettings<AnalyticsActivityState>(m_container, new ContainerControlledLifetimeManager(), removeIfDefault: true, registryKeyName: GetRegistryKey("ActivityState"));

            SettingsUtilities.RegisterRegistrySetting<ChangeSeriesDialogState, ChangeSeriesDialogState>(m_settingsRepository,
                nameof(ChangeSeriesViewModel), true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "AnalyticsActivity\\ChangeSeriesDialog"),
                defaultSettings: new Dictionary<string, Object> { { "Series", 100.0 }, { "Title", 0.0 } });

            m_container.RegisterType<IDialogView<ChangeSeriesViewModel>, ChangeSeriesDialog>();

            // The two actions are registered under the names "browse" and "series". Each can be
            // resolved by that name, and both appear when all IMriAction registrations are
            // resolved.
            m_container.RegisterType<IMriAction, BrowseToLocationMriAction>("browse");
            m_container.RegisterType<IMriAction, OpenSeriesTemplateMriAction>("series");

            // Transient lifetime: each resolution creates a new settings object, so each
            // document's state is loaded separately from the same key.
            SettingsUtilities.RegisterRegistrySettings<IAnalyticsDocumentState, AnalyticsDocumentSettings>(m_container, new TransientLifetimeManager(), removeIfDefault: true, registryKeyName: GetRegistryKey("Document"));

            // Singleton in the child container only.
            m_container.RegisterSingleton<ITemplateCurrentLanguageSetter, TemplateCurrentLanguageSetter>();

        }

        /// <summary>
        /// Builds the time series browser on the shared "selectseries" tree and state.
        /// </summary>
        private object CreateTimeSeriesBrowser()
        {
            var browseViewModel = m_container.Resolve<IEntityBrowseViewModel>();
            browseViewModel.BrowseMode = BrowseMode.Browse;
            browseViewModel.TreeName = "selectseries";
            browseViewModel.Header = "Time series";
            browseViewModel.State = m_container.Resolve<IEntityBrowserState>("selectseries");
            // CanAddWithRevisions exists only on the concrete EntityBrowseViewModel. Other
            // implementations skip this step.
            if (browseViewModel is EntityBrowseViewModel seriesSearchAndBrowseViewModel)
            {
                seriesSearchAndBrowseViewModel.CanAddWithRevisions = true;
            }
            // If initialization is already complete, the tree is loaded at once. Otherwise the
            // reload waits for the completion callback, so data is never loaded before setup ends.
            if (m_resetManager.IsInitializationCompleted)
            {
                browseViewModel.Reload();
            }
            else
            {
                InitializationCompleted.Register(m_resetManager, () => browseViewModel.Reload());
            }
            return browseViewModel.View;
        }

        /// <summary>
        /// The bookmarks, favorites and MRU panels all take the same "selectseries" state object as
        /// the time series browser.
        /// </summary>
        private object CreateBookmarksBrowser()
        {
            var viewModel = m_container.Resolve<BookmarksViewModel>();
            viewModel.State = m_container.Resolve<IEntityBrowserState>("selectseries");
            viewModel.CanAddWithRevisions = true;
            return viewModel.View;
        }

        private object CreateFavoritesBrowser()
        {
            var viewModel = m_container.Resolve<EntityFavoritesViewModel>();
            viewModel.State = m_container.Resolve<IEntityBrowserState>("selectseries");
            viewModel.CanAddWithRevisions = true;
            return viewModel.View;
        }

        /// <summary>
        /// The lists panel's view model comes from the MyLists activity's own resolver, not from
        /// this module's container. The lookup matches the first registered activity whose Name is
        /// "MyLists".
        /// </summary>
        private object CreateListsBrowser()
        {
            var listViewModel = m_activityManager.Activities.FirstOrDefault(a => a.Name == "MyLists")?
                .Resolver.Resolve<MyListsStorageViewModel>();

            // Runs when no activity named "MyLists" was registered, because the null-conditional
            // resolution above yields null. The region factory then fails with this exception.
            if (listViewModel == null)
            {
                throw new InvalidOperationException("MyList activity not registered");
            }
            // The state object comes from this module's container, while the view model comes from
            // the MyLists resolver.
            listViewModel.State = m_container.Resolve<MyListsViewModelState>();

            // Returns the view model object itself, not a View property. The search browser
            // factory does the same.
            return listViewModel;
        }

        private object CreateMruBrowser()
        {
            var viewModel = m_container.Resolve<MruBrowserViewModel>();
            viewModel.State = m_container.Resolve<IEntityBrowserState>("selectseries");
            return viewModel.View;
        }

        private object CreateSearchBrowser()
        {
            // The search view model is resolved with DefaultFilterOption.View as its argument. It
            // is then registered as an instance, so later resolutions of
            // GenericSearchActivityViewModel from this child container return this same panel.
            var searchViewModel = m_container.Resolve<GenericSearchActivityViewModel>(DefaultFilterOption.View);
            m_container.RegisterInstance(searchViewModel);
            searchViewModel.CanAddWithRevisions = true;
            return searchViewModel;
        }

        private object CreateDocumentBrowser()
        {
            // Each call resolves a new view model and returns its view.
            return m_container.Resolve<DocumentBrowserViewModel>().View;
        }

        private object CreateOpenDocuments()
        {
            return m_container.Resolve<OpenDocumentsViewModel>().View;
        }
    }
}
