/*
 * A Prism module that sets up the Watchlist activity in the main app. RegisterTypes adds the menu
 * and toolbar views and view models, two singletons in this container, and the internal alert
 * types in the parent container. OnInitialized then builds the activity view model, registers it
 * with the activity manager, and places its view in "ActivityRegion" under a region-manager scope
 * of its own. After that it initializes the Activity with the view model and resolves the two
 * singletons so they get created.
 */
using ZallaRen;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.Watchlist.Service;
using ZallaRen.WpfClient.Modules.WatchlistActivity;
using ZallaRen.WpfClient.Modules.WatchlistActivity.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.WatchlistActivity.ViewModels;
using Prism.Ioc;
using Prism.Regions;
using Unity;
using Unity.Resolution;

namespace Belnetor.MainApp.Modules.WatchlistActivity
{
    public class WatchlistActivityModule : WatchlistActivityModuleBase
    {
        private readonly IRegionManager m_regionManager;
        private readonly IActivityManager m_activityManager;

        public WatchlistActivityModule(IUnityContainer container, IRegionManager regionManager, IActivityManager activityManager, ISettingsRepository settingsRepository,
                                                 IApplicationInformation applicationInformation) : base(container, settingsRepository, applicationInformation)
        {
            m_regionManager = regionManager;
            m_activityManager = activityManager;
        }

        public override void OnInitialized(IContainerProvider containerProvider)
        {
            // The view model is resolved first because every later step uses it: its activity goes
            // to the manager, and its View and Activity.Name go to the region.
            var vm = Container.Resolve<WatchlistActivityViewModel>();


            //Register the activity to be shown in the main menu
            m_activityManager.RegisterActivity(vm);

            //Register the activity view in the region under the activity name, with its own region manager scope.
            var regionManager = m_regionManager.Regions["ActivityRegion"].Add(vm.View, vm.Activity.Name, true);
            // The scoped region manager returned by Add is registered here, before Activity and
            // the singletons are resolved. Any of them that asks this container for IRegionManager
            // then gets that scope and not the global one.
            Container.RegisterInstance(regionManager);

            //Initialize activity
            Container.Resolve<Activity>().Initialize(vm);

            // Both results are discarded; the resolves exist only to build the two singletons now,
            // instead of on their first use.
            Container.Resolve<WatchlistActionsAggregator>();
            Container.Resolve<WatchlistAlertActionsController>();
        }

        /// <summary>
        /// RegisterTypes the Watchlist activity
        /// </summary>
        /// <param name="containerRegistry"></param>
        public override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The base registrations run first, and the lines below are added after them.
            base.RegisterTypes(containerRegistry);

            //Management bar
            Container.RegisterType<IView<MainMenuViewModel>, GenericView<MainMenuViewModel>>();
            Container.RegisterType<IView<ToolBarViewModel>, GenericView<ToolBarViewModel>>();

            Container.RegisterType<IMainMenuViewModel, MainMenuViewModel>();
            Container.RegisterType<IToolBarViewModel, ToolBarViewModel>();

            Container.RegisterSingleton<WatchlistActionsAggregator>();

            Container.RegisterSingleton<WatchlistAlertActionsController>();


            // These go into the parent container, so the one registration can be seen outside this
            // module's child container. Both interfaces map to the InternalWatchlistAlerts type
            // registered just above.
            Container.Parent.RegisterSingleton<InternalWatchlistAlerts>();
            Container.Parent.RegisterType<IInternalWatchlistAlerts, InternalWatchlistAlerts>();
            Container.Parent.RegisterType<IInternalWatchlistAlertsHandler, InternalWatchlistAlerts>();
        }
    }
}
