using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.EntityRelations;

/// <summary>
/// The module that the module catalogs name as EntityRelationsModule.
/// </summary>
public sealed class EntityRelationsModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
