/*
 * Sets up the releases activity as a Prism module with its own child Unity container.
 * RegisterTypes fills that container with the entity-list services, filter storage, views,
 * actions, the activity and the event router. OnInitialized then builds the releases view model,
 * registers it as an activity, gives it to the Activity singleton and shows its view in
 * "ActivityRegion". OnInitialized depends on those registrations, so it must run after
 * RegisterTypes.
 */
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.EntityList;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.Settings;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.Common;
using Belnetor.MainApp.Modules.ReleasesActivity.Actions;
using Belnetor.MainApp.Modules.ReleasesActivity.ViewModels;
using Belnetor.MainApp.Modules.ReleasesActivity.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.ReleasesActivity;

public sealed class ReleasesActivityModule : IModule
{
    private readonly IActivityManager m_activityManager;
    private readonly IRegionManager m_regionManager;
    private readonly IUnityContainer m_container;

    public ReleasesActivityModule(IUnityContainer container, IRegionManager regionManager, IActivityManager activityManager)
    {
        m_activityManager = activityManager;
        m_regionManager = regionManager;
        // Registrations made below stay in this child container, so they do not replace the
        // parent's services for other modules.
        m_container = container.CreateChildContainer();
        // The container-controlled lifetime gives one IResolver per child container, which the
        // Activity and other resolved types use to reach these registrations.
        m_container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
    }
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        m_container.RegisterType<IEntityListDirectory, EntityListDirectory>(new ContainerControlledLifetimeManager());
        m_container.RegisterType<IEntityListDirectoryDownloader, EntityListDirectoryDownloader>(new ContainerControlledLifetimeManager(), new PartialInjectionConstructor("EntityListDirectoryRelease.xml"));
        SearchFilterModule.RegisterStorageLocations(m_container, ".mbrfg", "/private/filestore/remotereleasesettings.config");
        m_container.RegisterType<IView<ReleasesActivityViewModel>, ReleasesActivityView>();
        m_container.RegisterType<IView<MainMenuViewModel>, GenericView<MainMenuViewModel>>();
        m_container.RegisterType<IView<ToolBarViewModel>, GenericView<ToolBarViewModel>>();
        m_container.RegisterType<IActionSource, ActionSource>(new ContainerControlledLifetimeManager());
        m_container.RegisterSingleton<Activity>();
        // Maps IActivity to the concrete type that was registered as a singleton on the line
        // above.
        m_container.RegisterType<IActivity, Activity>();
        m_container.RegisterType<IMriAction, ReleaseDetailsMriAction>("release");
        m_container.RegisterSingleton<ReleaseEventRouter>();

        // The router is resolved only after initialization completes, so ".mbnd" and ".mbndw"
        // events are not routed before that point.
        InitializationCompleted.Register(m_container.Resolve<IResetManager>(), () => m_container.Resolve<ReleaseEventRouter>());
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        var releases = m_container.Resolve<ReleasesActivityViewModel>(DefaultFilterOption.SingleDefaultFilter);
        m_activityManager.RegisterActivity(releases);
        // Runs right after the view model is created, so the Activity has its command target
        // before the view is added to the region.
        m_container.Resolve<Activity>().Initialize(releases);
        // Passing true creates a scoped region manager for the view, and Add returns that scoped
        // manager.
        var region = m_regionManager.Regions["ActivityRegion"].Add(releases.View, releases.Activity.Name, true);
        // Later resolutions from this child container receive the scoped region manager instead of
        // the global one.
        m_container.RegisterInstance(region);
    }
}
