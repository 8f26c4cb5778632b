/*
 * Registers the Overview dialog's types with the Unity container when the module loads. The two
 * browser-state objects are registered as named singletons backed by registry settings.
 * OverviewViewModel is then told to take exactly those named registrations for its
 * IEntityBrowserState and IOverviewBrowserState parameters, so the name used in both places must
 * match. Window position is registered against the settings repository, and OnInitialized does no
 * work.
 */
using System;
using System.Linq;
using System.Reflection.Emit;
using ZallaRen;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Utilities;
using Belnetor.Excel.EmbeddedDataStore.Overview;
using Belnetor.Excel.Modules.Overview.View;
using Belnetor.Excel.Modules.Overview.ViewModel;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

#pragma warning disable CS1591
namespace Belnetor.Excel.Modules.Overview
{
    public sealed class OverviewModule : IModule
    {
        private readonly IApplicationInformation m_applicationInformation;
        private readonly ISettingsRepository m_settingsRepository;
        private readonly IUnityContainer m_container;

        public OverviewModule(IUnityContainer container, IApplicationInformation applicationInformation, ISettingsRepository settingsRepository)
        {
            // Only the container is checked for null; the application information and settings
            // repository are stored as given.
            m_container = container ?? throw new ArgumentNullException(nameof(container));
            m_applicationInformation = applicationInformation;
            m_settingsRepository = settingsRepository;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // BrowserState from settings needs to be created before container needs them. On new installation, Container would
            // create them at run-time through constructor injection but Settings Framework wouldn't have any registration
            // for them.


            SettingsUtilities.RegisterRegistrySettings<IOverviewBrowserState, OverviewBrowserState>(m_container, nameof(OverviewViewModel), new ContainerControlledLifetimeManager(), true, "OverviewBrowser");
            // The search state's registry key is built from the client application name, so each
            // client application keeps its own Overview search settings under
            // "OverviewBrowser\Search".
            SettingsUtilities.RegisterRegistrySettings<IEntityBrowserState, EntityBrowserSettings>(m_container, nameof(OverviewViewModel), new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, "OverviewBrowser\\Search"));
            m_container.RegisterType<IOverviewView, OverviewView>();

            SettingsUtilities.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(m_settingsRepository, nameof(OverviewViewModel), true, RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, "OverviewViewPosition"));
            // Both ResolvedParameter entries ask for the registrations named
            // nameof(OverviewViewModel) above, so the view model receives the container-controlled
            // singleton states rather than new instances.
            m_container.RegisterType<OverviewViewModel>(new PartialInjectionConstructor(new ResolvedParameter<IEntityBrowserState>(nameof(OverviewViewModel)), new ResolvedParameter<IOverviewBrowserState>(nameof(OverviewViewModel))));

            m_container.RegisterType<IOverviewController, OverviewController>();
            m_container.RegisterType<IOverviewDataStoreDefinition, OverviewDataStoreDefinition>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
