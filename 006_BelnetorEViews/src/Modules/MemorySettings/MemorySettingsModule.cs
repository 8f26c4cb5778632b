/*
 * Registers the memory settings view, a named registry accessor and the memory settings controller
 * in the module's Unity container. The accessor is named "EViewsHKCU" and is built for the
 * current-user hive, rooted at the EViews software key. The controller is a container singleton,
 * and its registry accessor is bound to that named registration.
 */
using Microsoft.Win32;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using ZallaRen.Unity;
using Belnetor.EViews.Modules.MemorySettings.View;
using ZallaRen.Utilities;

namespace Belnetor.EViews.Modules.MemorySettings
{
    public sealed class MemorySettingsModule : IModule
    {
        private const string RegistryRootKey = @"SOFTWARE\Quantitative Micro Software\EViews";
        private readonly IUnityContainer m_container;

        public MemorySettingsModule(IUnityContainer container)
        {
            m_container = container;
        }

        /// <summary>
        /// The passed registry is not used, and every registration goes to the injected container.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            m_container.RegisterType<IMemorySettingsView, MemorySettingsView>();
            m_container.RegisterType<IRegistryAccessor, RegistryAccessor>("EViewsHKCU",
                new ExternallyControlledLifetimeManagerEx(),
                new InjectionConstructor(RegistryHive.CurrentUser, RegistryRootKey));
            m_container.RegisterType<IMemorySettingsController, MemorySettingsController>(new ContainerControlledLifetimeManager(),
                new PartialInjectionConstructor(
                    new ResolvedParameter<IRegistryAccessor>("EViewsHKCU")));
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            
        }

    }
}
