using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.DocumentTemplates;

/// <summary>
/// The module that the module catalogs name as DocumentTemplatesModule.
/// </summary>
public sealed class DocumentTemplatesModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
