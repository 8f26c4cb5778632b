using ZallaRen;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Utilities;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// Registers the select series dialog's controller and the states of its browser and entity
    /// basket (kept in the application's registry key).
    /// </summary>
    public sealed class SelectSeriesModule : IModule
    {
        private readonly IUnityContainer m_container;
        private readonly IApplicationInformation m_applicationInformation;

        public SelectSeriesModule(IUnityContainer container, IApplicationInformation applicationInformation)
        {
            m_container = container;
            m_applicationInformation = applicationInformation;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            m_container.RegisterRegistrySettings<ISelectSeriesBrowserState, SelectSeriesBrowserSettings>(new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, "SelectSeriesBrowser"));
            m_container.RegisterRegistrySettings<IEntityBasketState, EntityBasketState>(new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, "SelectSeriesBrowser\\Basket"));
            m_container.RegisterType<ISelectSeriesController, SelectSeriesController>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
