using ZallaRen;
using ZallaRen.Common;
using ZallaRen.EntityList;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.EntityHighlighting;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel.FilterStorage;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// Registers the select series dialog's controller, its search pane and the states of its
    /// browser, search and entity basket (kept in the application's registry key).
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
            m_container.RegisterRegistrySettings<ISearchActivityViewState, SearchViewState>(new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, "SelectSeriesBrowser\\Search"));
            m_container.RegisterType<ISelectSeriesController, SelectSeriesController>();
            m_container.RegisterType<GenericSearchActivityViewModel, ExcelSearchActivityViewModel>();

            // What the search pane builds on, as the main application's bootstrapper registers it: the
            // search filter sets (the user's, shared with it) and where they are loaded and saved, the filters on attribute values, the
            // processing of results and their rows' highlights (the macros offered come from the entity
            // browser module).
            SearchFilterModule.RegisterStorageLocations(m_container, WellKnownFileExtensions.QuanovelSearchFilterGroup, "/private/filestore/filtergroups.config");
            SearchFilterModule.RegisterSearchServices(m_container);
            m_container.RegisterSingleton<IEntityHighlightManager, EntityHighlightManager>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
