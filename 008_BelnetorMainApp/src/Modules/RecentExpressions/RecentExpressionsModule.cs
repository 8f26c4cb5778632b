/*
 * Registers, in the container this module receives, a single shared recent-expressions store
 * together with the browser view model and the browser view; initialization does nothing.
 */
using ZallaRen.WpfClient;
using Prism.Ioc;
using Prism.Modularity;
using Unity;

namespace Belnetor.MainApp.Modules.RecentExpressions
{
    public class RecentExpressionsModule : IModule
    {
        private readonly IUnityContainer m_container;

        public RecentExpressionsModule(IUnityContainer container)
        {
            m_container = container;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The store is registered as a singleton, so every consumer resolved from this
            // container shares one store.
            m_container.RegisterSingleton<RecentExpressionsStore>();
      m_container.RegisterType<MruBrowserViewModel>();
            m_container.RegisterType<IView<MruBrowserViewModel>, MruBrowserView>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
