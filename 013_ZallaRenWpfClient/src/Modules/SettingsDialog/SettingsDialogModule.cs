/*
 * Registers the settings view per resolve and the settings controller as a single shared instance,
 * so the controller's remembered logon-error state persists across dialog openings.
 */
using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Modules.SettingsDialog;

public sealed class SettingsDialogModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.Register<ISettingsView, SettingsView>();
        containerRegistry.RegisterSingleton<ISettingsController, SettingsController>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
