using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.EntityInformation;

/// <summary>
/// The module that the module catalogs name as EntityInformationModule.
/// </summary>
public sealed class EntityInformationModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
