using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.ChartSize;

/// <summary>
/// The module that the module catalogs name as ChartSizeModule.
/// </summary>
public sealed class ChartSizeModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
