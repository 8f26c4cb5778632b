/*
 * Prism module that sets up the start page activity. The constructor makes a child Unity
 * container. RegisterTypes fills it with the start page views, the activity, the persisted
 * StartPageState and two named link actions. OnInitialized then resolves the view model, registers
 * it with the activity manager and places its view and two status items into shell regions. All of
 * these resolutions go through the child container.
 */
using ZallaRen;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.EventSubscriptions.ViewModels;
using ZallaRen.WpfClient.Modules.Newsfeed;
using ZallaRen.WpfClient.Modules.Notifications;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.StartPageActivity.ViewModels;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace Belnetor.MainApp.Modules.StartPageActivity
{
    public sealed class StartPageActivityModule : IModule
    {
        readonly IApplicationInformation m_applicationInformation;
        readonly MainApp.Activities.IActivityManager m_activityManager;
        readonly IUnityContainer m_container;
        readonly IRegionManager m_regionManager;

        public StartPageActivityModule(
            IUnityContainer container,
            IRegionManager regionManager,
            MainApp.Activities.IActivityManager activityManager,
            IApplicationInformation applicationInformation)
        {
            // NOTE!
            // The registration lifetime of child modules will be infinite
            // until the module containing it is unloaded.

            m_regionManager = regionManager;
            m_activityManager = activityManager;
            m_applicationInformation = applicationInformation;
            // Registrations made in the child stay out of the parent, while the parent's
            // registrations remain resolvable. The container-controlled lifetime gives one
            // IResolver adapter per child container.
            m_container = container.CreateChildContainer();
            m_container.RegisterType<IResolver, UnityContainerAdapter>(
                new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Everything is registered on the child container, not on containerRegistry.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            m_container
                .RegisterType<IView<StartPageViewModel>, Views.StartPageView>()
                .RegisterType<IView<MainMenuViewModel>, GenericView<MainMenuViewModel>>()
                .RegisterType<IView<ToolBarViewModel>, GenericView<ToolBarViewModel>>()
                .RegisterSingleton<Activity>()
                .RegisterType<IActivity, Activity>();

            // Reads and writes settings into an area under this application's registry key.
            var applicationName = m_applicationInformation.ClientApplicationName;

            // One StartPageState per child container, kept under StartPageActivity\StartPageState
            // beneath the application's state key and shared by AddonDatabaseList and the
            // notification list.
            m_container.RegisterRegistrySettings<StartPageState>(
                new ContainerControlledLifetimeManager(),
                removeIfDefault: true,
                RegistryHelper.FormatApplicationStateRegistryKey(applicationName, @"StartPageActivity\StartPageState"));
            // The notification list (resolved with the state) takes it as its INotificationListState.
            m_container.RegisterFactory<INotificationListState>(c => c.Resolve<StartPageState>());

            // Link actions are registered by name, and the key selects the implementation, for
            // example "login" for OpenLoginAction.
            m_container.RegisterType<IMriAction, OpenStartPageAction>("shownotifications");
            m_container.RegisterType<IMriAction, OpenLoginAction>("login");
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            var activity = m_container.Resolve<IActivity>();
            var viewModel = m_container.Resolve<StartPageViewModel>();

            m_activityManager.RegisterActivity(viewModel);

            // The third argument asks Prism for a region manager scope, so the call returns a new
            // IRegionManager for this view.
            var scoped = m_regionManager.Regions["ActivityRegion"]
                .Add(
                    viewModel.View,
                    activity.Name,
                    true);

            // Any IRegionManager dependency resolved from the child container after this point
            // gets the scoped manager. That is why this comes before the status managers are
            // resolved.
            m_container.RegisterInstance(scoped);

            m_regionManager.Regions["StatusNewsItemRegion"]
                .Add(m_container.Resolve<NewsItemsStatusManager>());

            m_regionManager.Regions["StatusNotificationsItemRegion"]
                .Add(m_container.Resolve<NotificationsStatusManager>(new ParameterOverride(typeof(string), "StartPage")));
        }
    }
}
