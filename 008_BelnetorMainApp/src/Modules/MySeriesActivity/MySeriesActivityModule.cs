/*
 * Sets up the MySeries activity in its own child Unity container. RegisterTypes fills that
 * container with views, settings, the move/copy dialog and controller, the central-database series
 * editor, actions and the activity. OnInitialized then resolves the activity and its view model,
 * wires them together and places the view in the shared activity region.
 */
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.MySeriesActivity.Actions;
using Belnetor.MainApp.Modules.MySeriesActivity.ViewModels;
using Belnetor.MainApp.Modules.MySeriesActivity.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.MySeriesActivity
{
    public sealed class MySeriesActivityModule : IModule
    {
        /// <summary>
        /// The constructor receives these services from the parent container.
        /// </summary>
        private readonly IActivityManager m_activityManager;
        private readonly IRegionManager m_regionManager;
        private readonly IUnityContainer m_container;

        private readonly ISettingsRepository m_settingsRepository;

        public MySeriesActivityModule(IUnityContainer container,
                                          IRegionManager regionManager,
                                          IActivityManager activityManager,
                                          ISettingsRepository settingsRepository
           )
        {
            m_settingsRepository = settingsRepository;
            m_activityManager = activityManager;
            m_regionManager = regionManager;
            // Later registrations go into this child container, so they do not leak into the
            // parent. The IResolver that this container hands out, including to Activity, resolves
            // from this child.
            m_container = container.CreateChildContainer();

            m_container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Views
            m_container.RegisterType<IView<MySeriesActivityViewModel>, MySeriesView>();
            m_container.RegisterType<IView<MainMenuViewModel>, GenericView<MainMenuViewModel>>();
            m_container.RegisterType<IView<ToolBarViewModel>, GenericView<ToolBarViewModel>>();

            // The dialog's position and size are stored under its own key, with a default of 600
            // by 480.
            m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
                nameof(MoveOrCopyInHouseSeriesViewModel),
                true,
                RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"MySeries\MoveOrCopyInHouseSeriesDialog"),
                new System.Collections.Generic.Dictionary<string, object>
                {
                    {"Height", 480.0},
                    {"Width", 600.0}
                });

            // Move/Copy In House Series
            m_container.RegisterType<IMoveOrCopyInHouseSeriesController, MoveOrCopyInHouseSeriesController>(new ExternallyControlledLifetimeManagerEx());
            // The dialog controller's lifetime is not managed by the container, so each resolve
            // may give a separate instance.
            m_container.RegisterType<IDialogView<MoveOrCopyInHouseSeriesViewModel>, Views.MoveOrCopyInHouseSeriesDialog>();

            // Shared settings
            m_container.RegisterRegistrySettings<IEntityBrowserState, EntityBrowserSettings>(
                nameof(SeriesProviderViewModel),
                new ContainerControlledLifetimeManager(),
                true,
                RegistryHelper.FormatApplicationStateRegistryKey("Common", @"MySeries\SelectSeries"));
            m_container.RegisterType<IView<SeriesProviderViewModel>, SeriesProviderView>();

            // The editor of the central database's in-house series, found by the provider's name.
            m_container.RegisterType<IView<InHouseSeriesEditorViewModel>, InHouseSeriesEditorView>();
            // Both interfaces are registered under the central database provider's name, so they
            // are found by name. With no lifetime manager given, Unity builds a separate instance
            // for each resolve, so the editor view model and the controller are not the same
            // object.
            m_container.RegisterType<ZallaRen.DataSeries.ISeriesProviderEditorViewModel, InHouseSeriesEditorViewModel>(ZallaRen.Providers.WellKnownProviderNames.CentralDatabaseSeriesProvider);
            m_container.RegisterType<ZallaRen.DataSeries.ISeriesProviderEditorController, InHouseSeriesEditorViewModel>(ZallaRen.Providers.WellKnownProviderNames.CentralDatabaseSeriesProvider);

            // MySeries-specific settings
            m_container.RegisterRegistrySettings<ISeriesProviderViewModelState, SeriesProviderViewModelState>(
                new ContainerControlledLifetimeManager(),
                true,
                RegistryHelper.FormatApplicationStateRegistryKey("Common", @"SeriesProvider\State")
                );

            // Actions
            m_container.RegisterType<IActionSource, ActionSource>(new ContainerControlledLifetimeManager());
            // Activity is a singleton in the child container. Mapping IActivity to it means
            // IActivity also resolves to that one instance, the same one OnInitialized
            // initializes.
            m_container.RegisterSingleton<Activity>();
            m_container.RegisterType<IActivity, Activity>();

            // Resolving IBrowseCatalog from the child container yields the MySeries browse
            // catalog.
            m_container.RegisterType<IBrowseCatalog, MySeriesBrowseCatalog>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Initialize must run before the activity is used, because it adds the New command
            // handler.
            var activity = m_container.Resolve<Activity>();
            var mySeriesViewModel = m_container.Resolve<MySeriesActivityViewModel>();
            activity.Initialize(mySeriesViewModel);
            // The activity manager is given the view model, not the Activity object.
            m_activityManager.RegisterActivity(mySeriesViewModel);

            // The view is added under the activity's name. Passing true asks Prism for a scoped
            // region manager for that view, which Add returns.
            var createdRegion = m_regionManager.Regions["ActivityRegion"].Add(mySeriesViewModel.View, activity.Name, true);
            // Registering the scoped region manager means later IRegionManager resolves from the
            // child container get it instead of the global one.
            m_container.RegisterInstance(createdRegion);
        }
    }
}
