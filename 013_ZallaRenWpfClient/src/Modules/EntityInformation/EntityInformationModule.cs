/*
 * Registers the information window as a new instance for each request and its controller as one
 * shared instance.
 */
using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.WpfClient.Modules.EntityInformation.View;

namespace ZallaRen.WpfClient.Modules.EntityInformation;

/// <summary>
/// The module that the module catalogs name as EntityInformationModule.
/// </summary>
public sealed class EntityInformationModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<IEntityInformationView, EntityInformationView>();
        // A singleton because the controller tracks the one open window; separate instances would
        // each leave their own window open.
        containerRegistry.RegisterSingleton<IEntityInformationController, EntityInformationController>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
