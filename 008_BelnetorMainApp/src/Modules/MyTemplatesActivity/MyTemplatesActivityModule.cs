/*
 * A Prism module that sets up the My Templates activity in a child container of the application
 * container. Prism calls RegisterTypes before OnInitialized. RegisterTypes fills the child
 * container and hands a document factory to the shared document factory container. OnInitialized
 * then resolves the activity view model, registers it, and places its view in "ActivityRegion"
 * under its own region manager scope. The document controller and calculator start, and the
 * template store region is wired up, only after the application reports that initialization has
 * completed.
 */
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.Common;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels;
using Belnetor.MainApp.Modules.MyTemplatesActivity.Views;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity
{
    /// <summary>
    /// Prism module which implements the My Templates activity.
    /// </summary>
    public sealed class MyTemplatesActivityModule : IModule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MyTemplatesActivityModule"/> class.
        /// </summary>
        /// <param name="container">The application container.</param>
        /// <param name="activityManager">The activity manager.</param>
        /// <param name="regionManager">The region manager.</param>
        /// <param name="resetManager">The reset manager.</param>
        /// <param name="applicationInformation">Information about the application.</param>
        /// <param name="documentFactory">The document factory.</param>
        /// <param name="settingsRepository">Settings repository.</param>
        public MyTemplatesActivityModule(
            IUnityContainer container,
            IActivityManager activityManager,
            IRegionManager regionManager,
            IResetManager resetManager,
            IApplicationInformation applicationInformation,
            IDocumentFactoryContainer documentFactory,
            ISettingsRepository settingsRepository)
            : base()
        {
            // A child container keeps the module's registrations out of the application container
            // while still resolving shared services from it. The parent is reached later through
            // m_container.Parent.
            m_container = container.CreateChildContainer();
            // IResolver resolves to one adapter per child container, so consumers resolve from the
            // module's registrations.
            m_container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
            m_activityManager = activityManager;
            m_regionManager = regionManager;
            m_resetManager = resetManager;
            m_applicationInformation = applicationInformation;
            m_documentFactory = documentFactory;
            m_settingsRepository = settingsRepository;
        }

        /// <summary>
        /// Registers the activity with the framework.
        /// </summary>
        /// <param name="containerProvider">Container provider.</param>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // This resolution comes from the child container, so it relies on the registrations
            // made in RegisterTypes.
            MyTemplatesActivityViewModel myTemplatesViewModel = m_container.Resolve<MyTemplatesActivityViewModel>();
            m_activityManager.RegisterActivity(myTemplatesViewModel);

            // MyTemplateActivity is registered as a singleton, and IActivity maps to it. Setting
            // ActivityViewModel here is therefore seen by every later resolution of either type.
            MyTemplateActivity myTemplateActivity = m_container.Resolve<MyTemplateActivity>();
            myTemplateActivity.ActivityViewModel = myTemplatesViewModel;

            // With createRegionManagerScope set to true, the view gets its own region manager, and
            // Add returns that scoped manager. Regions declared inside the activity view are kept
            // separate from those of the rest of the application.
            IRegionManager regionManager = m_regionManager.Regions["ActivityRegion"]
                .Add(myTemplatesViewModel.View, myTemplatesViewModel.Activity.Name, createRegionManagerScope: true);
            // From here on, resolving IRegionManager from m_container yields the scoped manager.
            // Any earlier resolution from m_container falls through to the parent's manager
            // instead.
            m_container.RegisterInstance(regionManager);

            // Work that needs the whole application to be ready is deferred to
            // HandleInitializationCompleted.
            InitializationCompleted.Register(m_resetManager, HandleInitializationCompleted);
        }

        /// <summary>
        /// Register types (and instances) in the module's container which are appropriate for progressive building.
        /// </summary>
        /// <param name="containerRegistry">The container registry.</param>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Builds a registry key for this application under "MyTemplates". For example,
            // "SelectedFolders" becomes the formatted key for MyTemplates\SelectedFolders.
            string GetRegistryKey(string name)
            {
                return RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, $@"MyTemplates\{name}");
            }

            // This is registered in the parent, so code outside the module that resolves
            // IPerDocumentResolver gets an adapter over this module's child container.
            m_container.Parent.RegisterInstance(typeof(IPerDocumentResolver), new PerDocumentUnityContainerAdapter(m_container));

            // The activity settings are bound to the "SelectedFolders" registry key as a single
            // instance in the child container.
            SettingsUtilities.RegisterRegistrySettings<MyTemplatesActivitySettings>(m_container, new ContainerControlledLifetimeManager(), true, GetRegistryKey("SelectedFolders"));
            m_container.RegisterType<IActionSource, MyTemplatesActionSource>();

            m_container.RegisterSingleton<MyTemplateActivity>();
            m_container.RegisterType<IActivity, MyTemplateActivity>();

            // There is one DocumentCollection per module container, shared by everything resolved
            // from it.
            m_container.RegisterType<IDocumentCollection, DocumentCollection>(new ContainerControlledLifetimeManager());

            // The factory is given the module's child container, not the application container, so
            // the document registrations can reach the module's types.
            m_documentFactory.Register(new MyTemplateDocumentFactory(m_container));

            m_container.RegisterType<IView<MyTemplatesMainMenuViewModel>, GenericView<MyTemplatesMainMenuViewModel>>();
            m_container.RegisterType<IView<MyTemplatesToolBarViewModel>, GenericView<MyTemplatesToolBarViewModel>>();
            m_container.RegisterType<IView<MyTemplatesActivityViewModel>, MyTemplatesActivityView>();
            m_container.RegisterType<IView<DocumentCollectionViewModel>, MyTemplatesDocumentCollectionView>();
            m_container.RegisterType<IView<MyTemplatesStoreViewModel>, MyTemplatesStoreView>();

            // The controller is a single instance, and the string "New template " is passed to its
            // constructor through PartialInjectionConstructor.
            m_container.RegisterType<IDocumentController, DocumentController>(new ContainerControlledLifetimeManager(), new PartialInjectionConstructor("New template "));
            m_container.RegisterType<IDocumentCalculator, DocumentCalculator>(new ContainerControlledLifetimeManager());

            AnalysisViewRegistrations.Register(m_container, m_settingsRepository);
        }

        /// <summary>
        /// Occurs when initializing the application has finished.
        /// </summary>
        private void HandleInitializationCompleted()
        {
            // Both services are resolved as their single instances and started only once
            // initialization is complete.
            m_container.Resolve<IDocumentController>().Run();
            m_container.Resolve<IDocumentCalculator>().Run();
            // This resolves the scoped region manager registered in OnInitialized, so
            // "TemplateStore" is looked up inside the activity view. The factory delegate is
            // invoked when the region requests its view.
            m_container.Resolve<IRegionManager>().RegisterViewWithRegion("TemplateStore", CreateTemplateStore);
        }

        /// <summary>
        /// Creates the view of the template store.
        /// </summary>
        private object CreateTemplateStore()
        {
            // The view comes from the view model, and its type follows from the
            // IView<MyTemplatesStoreViewModel> registration in RegisterTypes.
            return m_container.Resolve<MyTemplatesStoreViewModel>().View;
        }

        /// <summary>
        /// The module's child container, which owns all the registrations made in RegisterTypes.
        /// </summary>
        private readonly IUnityContainer m_container;
        private readonly IActivityManager m_activityManager;
        private readonly IRegionManager m_regionManager;
        private readonly IResetManager m_resetManager;
        private readonly IApplicationInformation m_applicationInformation;
        private readonly IDocumentFactoryContainer m_documentFactory;
        private readonly ISettingsRepository m_settingsRepository;
    }
}
