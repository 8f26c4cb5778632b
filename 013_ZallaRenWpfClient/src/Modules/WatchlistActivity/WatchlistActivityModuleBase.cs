using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;
using ZallaRen.Analytics.Watchlist;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.Watchlist;
using ZallaRen.WpfClient.Modules.Watchlist.Service;
using ZallaRen.WpfClient.Modules.WatchlistActivity.ViewModels;
using ZallaRen.WpfClient.Modules.WatchlistActivity.Views;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    /// <summary>
    /// What every program's watchlist activity module registers: the watchlists and their items
    /// (for the whole application, as the activity manager asks whether any alert actions are
    /// stored and switches the watchlists on), and in the activity's own container the alert
    /// actions' notification, program runner and what they have acted on.
    /// </summary>
    public abstract class WatchlistActivityModuleBase : IModule
    {
        protected WatchlistActivityModuleBase(IUnityContainer container, ISettingsRepository settingsRepository, IApplicationInformation applicationInformation)
        {
            SettingsRepository = settingsRepository;
            ApplicationInformation = applicationInformation;
            Container = container.CreateChildContainer();
            Container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
        }

        protected IUnityContainer Container { get; }

        protected ISettingsRepository SettingsRepository { get; }

        protected IApplicationInformation ApplicationInformation { get; }

        public virtual void RegisterTypes(IContainerRegistry containerRegistry)
        {
            var application = Container.Parent;
            application.RegisterType<IWatchlistSeriesMetadataLoader, WatchlistSeriesMetadataLoader>();
            application.RegisterSingleton<WatchlistSource>();
            application.RegisterSingleton<IWatchlistRepositoryService, WatchlistRepositoryService>();
            application.RegisterSingleton<IAlertActionsRepository, AlertActionsRepository>();

            Container.RegisterSingleton<IActionsAggregatorSettings, ActionsAggregatorSettings>();
            Container.RegisterSingleton<IShowToastNotification, ShowToastNotificationWindows7>();
            Container.RegisterType<IExecuteProgramHandler, ExecuteProgramHandler>();
            Container.RegisterType<IView<WatchlistActivityViewModel>, WatchlistActivityView>();
            Container.RegisterSingleton<Activity>();
            Container.RegisterType<IActivity, Activity>();
        }

        public abstract void OnInitialized(IContainerProvider containerProvider);
    }
}
