using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.UsageStatistics;

/// <summary>
/// The module that the module catalogs name as UsageStatisticsModule.
/// </summary>
public sealed class UsageStatisticsModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
