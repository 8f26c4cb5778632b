/*
 * Registers OutputFormatSettings with the Unity container as both IOutputSettings and
 * IAdditionalMetadataSettings, with both stored in the registry.
 */
using ZallaRen;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.Utilities;
using Unity;
using Prism.Ioc;
using Prism.Modularity;
using Unity.Lifetime;

namespace Belnetor.Excel.Core.Modules.OutputSettings;

public sealed class OutputSettingsModule : IModule
{
    private readonly IUnityContainer m_container;
    private readonly IApplicationInformation m_applicationInformation;

    public OutputSettingsModule(IUnityContainer container, IApplicationInformation applicationInformation)
    {
        m_container = container;
        m_applicationInformation = applicationInformation;
    }

    /// <summary>
    /// Registrations go to the injected IUnityContainer, not to the containerRegistry argument.
    /// Each call gets its own ContainerControlledLifetimeManager. Both pass the same key, built
    /// from the client application name and "OutputSettings", which is the nameof of the namespace
    /// segment.
    /// </summary>
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        SettingsUtilities.RegisterRegistrySettings<IOutputSettings, OutputFormatSettings>(m_container,
            new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, nameof(OutputSettings)));

        SettingsUtilities.RegisterRegistrySettings<IAdditionalMetadataSettings, OutputFormatSettings>(m_container,
            new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, nameof(OutputSettings)));
    }

    /// <summary>
    /// Nothing is done here, because all registration happens in RegisterTypes.
    /// </summary>
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
