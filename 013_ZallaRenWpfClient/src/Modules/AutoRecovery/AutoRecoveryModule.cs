using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.AutoRecovery;

/// <summary>
/// The module that the module catalogs name as AutoRecoveryModule.
/// </summary>
public sealed class AutoRecoveryModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
