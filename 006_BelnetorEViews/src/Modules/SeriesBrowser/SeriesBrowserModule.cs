/*
 * Registers the series browser's dialog, basket, view model and controller in the Unity container
 * during Prism's type registration step. The splitter state and the browse and search tab states
 * are each stored under their own application state registry key, built from the client
 * application name, and each is kept as one shared instance. The view model is wired to the two
 * tab states by their registration names.
 */
using Belnetor.EViews.Modules.SeriesBrowser.View;
using ZallaRen;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Utilities;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Belnetor.EViews.Modules.SeriesBrowser
{
    /// <summary>
    /// Registers the series browser that EViews opens through SearchByBrowser: its dialog, basket,
    /// the saved state of its browse and text search tabs, and the controller.
    /// </summary>
    public sealed class SeriesBrowserModule : IModule
    {
        private readonly IUnityContainer m_container;
        private readonly IApplicationInformation m_applicationInformation;

        public SeriesBrowserModule(IUnityContainer container, IApplicationInformation applicationInformation)
        {
            m_container = container;
            m_applicationInformation = applicationInformation;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            string name = m_applicationInformation.ClientApplicationName;
            m_container.RegisterRegistrySettings<ISeriesBrowserState, SeriesBrowserState>(new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey(name, nameof(SeriesBrowserView)));
            // Both tabs use the same state type, so they are registered under the names browse and
            // search with separate registry subkeys, which keeps each tab's saved state apart.
            m_container.RegisterRegistrySettings<IEntityBrowserState, EntityBrowserSettings>("browse", new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey(name, "SeriesBrowser\\Browse"));
            m_container.RegisterRegistrySettings<IEntityBrowserState, EntityBrowserSettings>("search", new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey(name, "SeriesBrowser\\Search"));

            m_container.RegisterType<ISeriesBrowserView, SeriesBrowserView>();
            m_container.RegisterType<ISeriesBasketViewModel, SeriesBasketViewModel>();
            // Tells Unity to pass the browse state and then the search state by name, since
            // IEntityBrowserState is registered only under those two names.
            m_container.RegisterType<SeriesBrowserViewModel>(new PartialInjectionConstructor(
                new ResolvedParameter<IEntityBrowserState>("browse"),
                new ResolvedParameter<IEntityBrowserState>("search")));
            m_container.RegisterType<ISeriesBrowserController, SeriesBrowserController>();
        }

        /// <summary>
        /// Nothing runs at initialization, and every part is created on demand from the
        /// registrations above.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
