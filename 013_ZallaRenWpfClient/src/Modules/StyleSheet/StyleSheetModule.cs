using ZallaRen.Settings2;
using ZallaRen.WpfClient.Utilities;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.WpfClient.Modules.StyleSheet;

/// <summary>
/// The module that the module catalogs name as StyleSheetModule: registers the style sheet
/// repository (its default style sheet settings are registered with the client's settings), the
/// style sheet state and settings (in the user's registry), the recently used style sheets and the
/// style sheet controller.
/// </summary>
public sealed class StyleSheetModule : IModule
{
    private readonly IUnityContainer m_container;

    public StyleSheetModule(IUnityContainer container)
    {
        m_container = container;
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        m_container.RegisterType<IStyleSheetRepository, StyleSheetRepository>(new ContainerControlledLifetimeManager());
        m_container.RegisterRegistrySettings<IStyleSheetState, StyleSheetState>(new ContainerControlledLifetimeManager(), true,
            RegistryHelper.FormatApplicationStateRegistryKey("Common", "StyleSheet\\State"));
        m_container.RegisterRegistrySettings<IStyleSheetSettings, StyleSheetSettings>(new ContainerControlledLifetimeManager(), true,
            RegistryHelper.FormatApplicationStateRegistryKey("Common", "StyleSheet\\Settings"));
        m_container.RegisterType<IMostRecentlyUsedStyleSheetService, MostRecentlyUsedStyleSheetService>(new ContainerControlledLifetimeManager());
        m_container.RegisterType<IStyleSheetController, StyleSheetController>(new ContainerControlledLifetimeManager());
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
