using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.InformationCampaign;

/// <summary>
/// The module that the module catalogs name as InformationCampaignModule.
/// </summary>
public sealed class InformationCampaignModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
