using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.CalendarRelease;

/// <summary>
/// The module that the module catalogs name as CalendarReleaseModule: the release calendar's
/// filter settings (the favorite releases), shared by the programs under a "Common" key.
/// </summary>
public sealed class CalendarReleaseModule : IModule
{
    private readonly IUnityContainer m_container;

    public CalendarReleaseModule(IUnityContainer container)
    {
        m_container = container;
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        m_container.RegisterRegistrySettings<ICalendarReleaseFilterSettings, CalendarReleaseFilterSettings>(
            new ContainerControlledLifetimeManager(), true,
            RegistryHelper.FormatApplicationStateRegistryKey("Common", "CalendarRelease\\FilterSettings"));
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
