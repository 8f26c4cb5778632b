/*
 * Wires the Publish web activity into the shell through a child Unity container of its own.
 * RegisterTypes maps the views and registers the activity as a singleton. OnInitialized then
 * resolves the activity and its view model, links them, registers the view model with the activity
 * manager, and adds the view to "ActivityRegion" under the activity's name.
 */
using ZallaRen;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.PublishWebActivity.ViewModels;
using Belnetor.MainApp.Modules.PublishWebActivity.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.PublishWebActivity
{
    public sealed class PublishWebActivityModule : IModule
    {
        private readonly IUnityContainer m_container;
        private readonly IRegionManager m_regionManager;
        private readonly IActivityManager m_activityManager;

        public PublishWebActivityModule(IUnityContainer container, IRegionManager regionManager,
            IActivityManager activityManager)
        {
            // The registrations below go into this child, not the parent, and IResolver resolves
            // to a single adapter for the child container.
            m_container = container.CreateChildContainer();
            m_container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());

            m_regionManager = regionManager;
            m_activityManager = activityManager;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            m_container.RegisterType<IView<PublishWebViewModel>, PublishWebView>();
            m_container.RegisterType<IView<MainMenuViewModel>, GenericView<MainMenuViewModel>>();
            m_container.RegisterType<IView<ToolBarViewModel>, GenericView<ToolBarViewModel>>();
            m_container.RegisterSingleton<PublishWebActivity>();
            m_container.RegisterType<IActivity, PublishWebActivity>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            var activity = m_container.Resolve<PublishWebActivity>();
            var viewModel = m_container.Resolve<PublishWebViewModel>();

            activity.Initialize(viewModel);

            m_activityManager.RegisterActivity(viewModel);


            var activityRegion = m_regionManager.Regions["ActivityRegion"];
            // The true argument makes Prism create a scoped region manager for the added view and
            // return it.
            var region = activityRegion.Add(viewModel.View, activity.Name, true);
            
            // Registering the scoped region manager lets later resolutions from this child
            // container receive it instead of the global one.
            m_container.RegisterInstance(region);
        }
    }
}
