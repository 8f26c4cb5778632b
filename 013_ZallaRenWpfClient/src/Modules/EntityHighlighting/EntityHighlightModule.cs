using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.EntityHighlighting;

/// <summary>
/// The module that the module catalogs name as EntityHighlightModule.
/// </summary>
public sealed class EntityHighlightModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterSingleton<IEntityHighlightManager, EntityHighlightManager>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
