using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.WpfClient.Modules.StyleSheet;

/// <summary>
/// The module that the module catalogs name as StyleSheetModule: registers the style sheet
/// repository (its default style sheet settings are registered with the client's settings).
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
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
