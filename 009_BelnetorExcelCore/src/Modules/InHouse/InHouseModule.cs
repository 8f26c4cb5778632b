/*
 * Registers the in-house types with the Unity container and registers a registry-backed window
 * position setting for the in-house dialog. The registrations are made directly on the injected
 * container rather than on the registry that Prism passes in, and OnInitialized does nothing.
 */
using System.Collections.Generic;
using Belnetor.Excel.Core.Modules.InHouse.View;
using Belnetor.Excel.Core.Modules.InHouse.ViewModel;
using ZallaRen;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using JetBrains.Annotations;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;

namespace Belnetor.Excel.Core.Modules.InHouse;

/// <summary>
/// Module for Quanovel in-house data support.
/// </summary>
public sealed class InHouseModule : IModule
{
    private readonly IUnityContainer m_container;
    private readonly IApplicationInformation m_applicationInformation;
    private readonly ISettingsRepository m_settingsRepository;

    /// <summary>
    /// Initializes a new InHouseModule class.
    /// </summary>
    /// <param name="container">IUnityContainer.</param>
    /// <param name="applicationInformation">Application information.</param>
    /// <param name="settingsRepository">Settings repository.</param>
    public InHouseModule([NotNull] IUnityContainer container, [NotNull] IApplicationInformation applicationInformation, [NotNull] ISettingsRepository settingsRepository)
    {
        m_container = container;
        m_applicationInformation = applicationInformation;
        m_settingsRepository = settingsRepository;
    }

    #region [IModule] Implementation

    /// <summary>
    /// RegisterTypes.
    /// </summary>
    /// <param name="containerRegistry"></param>
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        // ContainerControlledLifetimeManager keeps one instance per container, so every resolve of
        // these two controllers and of the template returns the same object.
        m_container.RegisterType<ICreateInHouseTemplateController, CreateInHouseTemplateController>(new ContainerControlledLifetimeManager());
        m_container.RegisterType<IInHouseLoaderController, InHouseLoaderController>(new ContainerControlledLifetimeManager());
        m_container.RegisterType<IInHouseTemplate, InHouseTemplate>(new ContainerControlledLifetimeManager());
        // With no lifetime manager, Unity creates a new InHouseView on each resolve, so each
        // dialog gets its own window.
        m_container.RegisterType<IInHouseView, InHouseView>();
        // This registers the IWindowPositionConfiguration that both controller dialogs pass to
        // ShowDialog. The setting is named after InHouseSeriesViewModel and stored under a key
        // built from the client application name and "InHouseViewPosition", with defaults of
        // height 500 and width 320.
        m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
            typeof(InHouseSeriesViewModel).Name,
            true,
            RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, "InHouseViewPosition"),
            new Dictionary<string, object> { { "Height", 500.0 }, { "Width", 320.0 } });
    }

    /// <summary>
    /// OnInitialized.
    /// </summary>
    /// <param name="containerProvider"></param>
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }

    #endregion
}
