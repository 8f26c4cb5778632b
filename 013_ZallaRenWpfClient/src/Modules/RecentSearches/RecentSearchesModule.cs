using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.RecentSearches;

/// <summary>
/// The module that the module catalogs name as RecentSearchesModule.
/// </summary>
public sealed class RecentSearchesModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
