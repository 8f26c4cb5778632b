using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.EntityFavorites;

/// <summary>
/// The module that the module catalogs name as EntityFavoritesModule.
/// </summary>
public sealed class EntityFavoritesModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
