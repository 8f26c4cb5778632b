using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.StyleSheet;

/// <summary>
/// The module that the module catalogs name as StyleSheetModule.
/// </summary>
public sealed class StyleSheetModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
