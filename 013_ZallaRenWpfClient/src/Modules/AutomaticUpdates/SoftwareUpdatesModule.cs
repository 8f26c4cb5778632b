using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.AutomaticUpdates;

/// <summary>
/// The module that the module catalogs name as SoftwareUpdatesModule.
/// </summary>
public sealed class SoftwareUpdatesModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
