/*
 * Prism module that sets up the browse activity inside its own child Unity container.
 * RegisterTypes fills that container with settings, views, document types, document factories and
 * analysis view models. OnInitialized then places the activity view in "ActivityRegion" and keeps
 * the scoped region manager that comes back. It defers the rest until the reset manager reports
 * that initialization is complete. At that point HandleInitializationCompleted fills the
 * "Browsers" region with four tabs, restores the saved active tab and starts the document
 * controller and calculator.
 */
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.ExcelEntityFiles;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.EntityBookmarks.ViewModel;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityFavorites;
using ZallaRen.WpfClient.Modules.EntityFiles;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Modules.Common;
using Belnetor.MainApp.Modules.BrowseActivity.ViewModels;
using Belnetor.MainApp.Modules.BrowseActivity.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.BrowseActivity
{
    public sealed class BrowseActivityModule : IModule
    {
        private readonly IRegionManager m_regionManager;
        private readonly IActivityManager m_activityManager;
        private readonly IResetManager m_resetManager;
        private readonly IDocumentFactoryContainer m_factoryContainer;
        private readonly IUnityContainer m_container;

        public BrowseActivityModule(
            IUnityContainer container,
            IRegionManager regionManager,
            IActivityManager activityManager,
            IResetManager resetManager,
            IDocumentFactoryContainer factoryContainer)
        {
            m_regionManager = regionManager;
            m_activityManager = activityManager;
            m_resetManager = resetManager;
            m_factoryContainer = factoryContainer;

            // Registrations below go into this child container, not the parent, so they are only
            // visible through m_container and any containers created from it.
            m_container = container.CreateChildContainer();
            // Because it is container-controlled, one IResolver is created and reused for the
            // lifetime of this child container.
            m_container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// The supplied containerRegistry is not used; every registration targets m_container.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            m_container.RegisterType<IExcelEntityFileDefinitionCollectionSource, ExcelEntityFileDefinitionCollectionSource>();
            m_container.RegisterType<IDownloadExcelEntityFileController, DownloadExcelEntityFileController>();
            m_container.RegisterType<IDownloadedExcelFileHandler, ExcelProcessStartFileHandler>();
            m_container.RegisterType<IExcelFileActionProvider, MessageBoxExcelFileActionProvider>();
            m_container.RegisterType<IExcelLocalFileNameProvider, SaveDialogExcelLocalFileNameProvider>();

            // Browse
            m_container.RegisterType<IActionSource, Actions.ActionSource>(new ContainerControlledLifetimeManager());

            // Each settings object is a container-controlled singleton backed by its own
            // application-state registry key, so changes persist per key.
            m_container.RegisterRegistrySettings<IBrowseActivityState, BrowseActivitySettings>(new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "BrowseActivity"));
            // IEntityBrowserState is registered twice under the names "browse" and "selectseries",
            // each with a separate registry key, so the two browser tabs keep independent state.
            m_container.RegisterRegistrySettings<IEntityBrowserState, EntityBrowserSettings>("browse", new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "BrowseActivity\\Browse"));
            m_container.RegisterRegistrySettings<IEntityBrowserState, EntityBrowserSettings>("selectseries", new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "BrowseActivity\\SelectSeries"));

            m_container.RegisterType<IView<MainMenuViewModel>, GenericView<MainMenuViewModel>>();
            m_container.RegisterType<IView<ToolBarViewModel>, GenericView<ToolBarViewModel>>();
            m_container.RegisterType<IView<BrowseActivityViewModel>, BrowseActivityView>();

            m_container.RegisterType<IView<DocumentCollectionViewModel>, DocumentCollectionView>();

            // Documents:
            m_container.RegisterType<IView<BrowseDocumentViewModel>, BrowseDocumentView>();
            m_container.RegisterType<IView<EmptyDocumentViewModel>, EmptyView>();
            // The document view models are named by each document's DocumentTypeName constant, so
            // one type string selects both the document (86–87) and its view model.
            m_container.RegisterType<IDocumentViewModel, BrowseDocumentViewModel>(BrowseDocument.DocumentTypeName);
            m_container.RegisterType<IDocumentViewModel, EmptyDocumentViewModel>(EmptyDocument.DocumentTypeName);

            // Both document factories capture m_container, so documents they create resolve their
            // dependencies from this module's child container.
            m_factoryContainer.Register<EmptyDocument>(new EmptyDocumentFactory(m_container));

            // A single DocumentCollection instance is shared by everything resolved from this
            // container.
            m_container.RegisterInstance<IDocumentCollection>(new DocumentCollection());
            m_container.RegisterType<IDocument, BrowseDocument>(BrowseDocument.DocumentTypeName);
            m_container.RegisterType<IDocument, EmptyDocument>(EmptyDocument.DocumentTypeName);
            m_factoryContainer.Register<BrowseDocument>(new ManuscriptDocumentFactory<BrowseDocument>(m_container));
            m_container.RegisterType<IDocumentCalculator, DocumentCalculator>(new ContainerControlledLifetimeManager());

            // Analysis view models
            m_container.RegisterType<IAnalysisViewModel, CalendarChartViewModel>("TimeChart");
            // One view model class can serve several analysis names: CalendarChartViewModel
            // handles "TimeChart" and "CategoryChart", and ScatterChartViewModel handles both
            // scatter kinds.
            m_container.RegisterType<IAnalysisViewModel, CalendarChartViewModel>("CategoryChart");
            m_container.RegisterType<IAnalysisViewModel, ScatterChartViewModel>("ScatterChart");
            m_container.RegisterType<IAnalysisViewModel, ScatterChartViewModel>("OrdinalScatterChart");
            m_container.RegisterType<IAnalysisViewModel, TableViewProperties>("Table");
            m_container.RegisterType<IAnalysisViewModel, ReportViewProperties>("Report");
            m_container.RegisterType<IAnalysisViewModel, CalendarBarChartViewModel>("OrdinalBarChart");

            // Activity
            m_container.RegisterSingleton<Activity>();
            m_container.RegisterType<IActivity, Activity>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // The activity is resolved only so its Name can serve as the view name in the region.
            var activity = m_container.Resolve<IActivity>();
            var model = m_container.Resolve<BrowseActivityViewModel>();
            m_activityManager.RegisterActivity(model);

            // Passing true makes Prism create a region manager scoped to this view, and Add
            // returns that scoped manager rather than the global one.
            var region = m_regionManager.Regions["ActivityRegion"].Add(model.View, activity.Name, true);
            // Registering the scoped manager means later Resolve<IRegionManager> calls on this
            // container, including the one at 122, find regions such as "Browsers" inside the
            // activity view.
            m_container.RegisterInstance(region);
            model.RegionManager = region;

            // This registration happens here rather than in RegisterTypes, after the scoped region
            // manager is in the container. The controller is a container-controlled singleton.
            m_container.RegisterType<IDocumentController, DocumentController>(new ContainerControlledLifetimeManager(), new PartialInjectionConstructor("Document "));

            // Tab setup is deferred until the reset manager signals that initialization has
            // completed.
            InitializationCompleted.Register(m_resetManager, HandleInitializationCompleted);
        }

        private void HandleInitializationCompleted()
        {
            var regionManager = m_container.Resolve<IRegionManager>();

            var state = m_container.Resolve<IBrowseActivityState>();

            // Each browser view model is configured fully (mode, tree name, header, state) before
            // its view is added and Reload is called.
            var model = m_container.Resolve<IEntityBrowseViewModel>();

            model.BrowseMode = BrowseMode.Browse;

            model.TreeName = "browse";

            model.Header = "Overview";
            model.State = m_container.Resolve<IEntityBrowserState>("browse");

            var collection = regionManager.Regions["Browsers"];

            // The view is registered under TreeName, which is the name that the saved ActiveTree
            // is matched against at 169.
            collection.Add(model.View, model.TreeName);

            model.Reload();

            var simpleServiceModel = m_container.Resolve<IEntityBrowseViewModel>();

            var simpleState = m_container.Resolve<IEntityBrowserState>("selectseries");

            simpleServiceModel.BrowseMode = BrowseMode.SelectSimpleSeries;

            simpleServiceModel.TreeName = "selectseries";
            simpleServiceModel.Header = "Time series";

            simpleServiceModel.State = simpleState;

            // Version adjustments are applied to the "selectseries" state before its view is added
            // and reloaded, so the reload sees the adjusted state.
            EntityBrowserSettings.ApplyVersionAdjustmentsOnState(simpleServiceModel.State);

            collection.Add(simpleServiceModel.View, simpleServiceModel.TreeName);

            simpleServiceModel.Reload();

            // The favorites and bookmarks tabs share the "selectseries" state object with the
            // time-series browser, and are added under their own HeaderInfo.
            var favoritesModel = m_container.Resolve<EntityFavoritesViewModel>();
            favoritesModel.State = simpleState;
            collection.Add(favoritesModel.View, favoritesModel.HeaderInfo);

            var bookmarksModel = m_container.Resolve<BookmarksViewModel>();
            bookmarksModel.State = simpleState;
            collection.Add(bookmarksModel.View, bookmarksModel.HeaderInfo);

            // set active tab
            if (!string.IsNullOrEmpty(state.ActiveTree))
            {
                var tabItem = regionManager.Regions["Browsers"].GetView(state.ActiveTree);
                if (tabItem != null)
                {
                    regionManager.Regions["Browsers"].Activate(tabItem);
                }
            }

            // These services start last, after all browser tabs exist and the active tab has been
            // set.
            m_container.Resolve<IDocumentController>().Run();
            m_container.Resolve<IDocumentCalculator>().Run();
        }
    }
}
