using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules;

/// <summary>
/// The module that the module catalogs name as CommunicationModule.
/// </summary>
public sealed class CommunicationModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
