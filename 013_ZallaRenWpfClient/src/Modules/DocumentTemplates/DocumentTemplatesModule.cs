using Prism.Ioc;
using Prism.Modularity;
using Unity;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.DocumentTemplates;

/// <summary>
/// The module that the module catalogs name as DocumentTemplatesModule: registers the template
/// settings (default template and shortcut templates).
/// </summary>
public sealed class DocumentTemplatesModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ISettingsRepository>()
            .RegisterRegistrySetting<DocumentTemplateSettings, DocumentTemplateSettings>(false, "DocumentTemplates");
        // The activities resolve the settings from the container.
        containerProvider.Resolve<IUnityContainer>().RegisterFactory<DocumentTemplateSettings>(
            c => c.Resolve<ISettingsRepository>().Load<DocumentTemplateSettings>().Result);
    }
}
