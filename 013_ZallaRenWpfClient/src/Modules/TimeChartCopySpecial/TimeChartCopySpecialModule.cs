using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.TimeChartCopySpecial;

/// <summary>
/// The module that the module catalogs name as TimeChartCopySpecialModule.
/// </summary>
public sealed class TimeChartCopySpecialModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
