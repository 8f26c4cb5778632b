using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.AutoRecovery;

/// <summary>
/// Registers the user's auto-recovery choices (on by default); each document activity registers
/// its own auto-recovery, persistence and manager under its name.
/// </summary>
public sealed class AutoRecoveryModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ISettingsRepository>()
            .RegisterRegistrySetting<IAutoRecoveryGlobalSettings, AutoRecoveryGlobalSettings>(false, "AutoRecovery");
    }
}
