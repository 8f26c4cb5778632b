using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;

namespace ZallaRen.WpfClient.Modules.Binder;

/// <summary>
/// Registers the binder windows' controller, the window positions of the template store and
/// bento layout dialogs, and the publish profiles.
/// </summary>
public sealed class BinderModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterSingleton<IBinderWindowController, BinderWindowController>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        var settingsRepository = containerProvider.Resolve<ISettingsRepository>();
        settingsRepository.RegisterRegistrySetting<TemplateStoreViewModel.TemplateStoreDialogState, TemplateStoreViewModel.TemplateStoreDialogState>(
            nameof(TemplateStoreViewModel), true, "TemplateStoreDialog");
        settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
            nameof(EditBentoLayoutDialogViewModel), true, "EditBentoLayoutDialog");
        // The publish profiles that the chart resource dialogs offer.
        settingsRepository.RegisterRegistrySetting<PublishedAsset.IPublishProfileSettings, PublishedAsset.PublishProfileSettings>(
            false, Utilities.RegistryHelper.FormatApplicationStateRegistryKey("Common", "PublishProfiles"));
    }
}
