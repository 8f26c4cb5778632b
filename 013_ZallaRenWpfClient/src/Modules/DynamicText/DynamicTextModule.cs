using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.DynamicText;

/// <summary>
/// The module that the module catalogs name as DynamicTextModule.
/// </summary>
public sealed class DynamicTextModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
