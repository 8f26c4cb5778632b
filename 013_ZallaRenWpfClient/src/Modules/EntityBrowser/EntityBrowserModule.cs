using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.EntityBrowser;

/// <summary>
/// The module that the module catalogs name as EntityBrowserModule.
/// </summary>
public sealed class EntityBrowserModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<IAvailableMacrosProvider, AvailableMacrosProvider>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
