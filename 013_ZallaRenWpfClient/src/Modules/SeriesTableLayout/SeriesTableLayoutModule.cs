using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.SeriesTableLayout;

/// <summary>
/// The module that the module catalogs name as SeriesTableLayoutModule.
/// </summary>
public sealed class SeriesTableLayoutModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
