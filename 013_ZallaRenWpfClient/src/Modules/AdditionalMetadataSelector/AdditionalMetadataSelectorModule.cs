using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;

/// <summary>
/// The module that the module catalogs name as AdditionalMetadataSelectorModule.
/// </summary>
public sealed class AdditionalMetadataSelectorModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
