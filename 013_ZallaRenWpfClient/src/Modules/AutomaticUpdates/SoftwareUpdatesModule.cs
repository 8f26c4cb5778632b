using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Modules.AutomaticUpdates;

/// <summary>
/// The module that the module catalogs name as SoftwareUpdatesModule.
/// </summary>
public sealed class SoftwareUpdatesModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<IAutomaticUpdateController, AutomaticUpdateController>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
