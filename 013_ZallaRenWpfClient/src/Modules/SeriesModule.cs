using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules;

/// <summary>
/// The module that the module catalogs name as SeriesModule.
/// </summary>
public sealed class SeriesModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
