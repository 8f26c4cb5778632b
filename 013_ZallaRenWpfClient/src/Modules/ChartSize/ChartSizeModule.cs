using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.ChartSize;

/// <summary>
/// The module that the module catalogs name as ChartSizeModule: the application's chart size and
/// the copy-special size favorites, shared by the programs under "Common" keys.
/// </summary>
public sealed class ChartSizeModule : IModule
{
    private readonly IUnityContainer m_container;

    public ChartSizeModule(IUnityContainer container)
    {
        m_container = container;
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        m_container.RegisterRegistrySettings<IChartSizeState, ChartSizeState>(new ContainerControlledLifetimeManager(), true,
            RegistryHelper.FormatApplicationStateRegistryKey("Common", "ChartSize"));
        m_container.Resolve<ISettingsRepository>().RegisterRegistrySetting<IChartSizeOptionFavoriteSettings, ChartSizeOptionFavoriteSettings>(
            false, RegistryHelper.FormatApplicationStateRegistryKey("Common", "ChartSizeOptionFavorites"), null);
        // The copy-special template provider takes the favorites in its constructor.
        m_container.RegisterFactory<IChartSizeOptionFavoriteSettings>(c => c.Resolve<ISettingsRepository>().Load<IChartSizeOptionFavoriteSettings>().Result, new ContainerControlledLifetimeManager());
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
