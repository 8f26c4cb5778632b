using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.ExportChart;

/// <summary>
/// The module that the module catalogs name as ExportChartModule.
/// </summary>
public sealed class ExportChartModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
