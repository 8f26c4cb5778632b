using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.ActionBrowser;

/// <summary>
/// The module that the module catalogs name as ActionBrowserModule.
/// </summary>
public sealed class ActionBrowserModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
