using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.CalendarRelease;

/// <summary>
/// The module that the module catalogs name as CalendarReleaseModule.
/// </summary>
public sealed class CalendarReleaseModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
