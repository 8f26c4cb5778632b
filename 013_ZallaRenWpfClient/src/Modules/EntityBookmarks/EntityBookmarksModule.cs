using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.EntityBookmarks;

/// <summary>
/// The module that the module catalogs name as EntityBookmarksModule.
/// </summary>
public sealed class EntityBookmarksModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
