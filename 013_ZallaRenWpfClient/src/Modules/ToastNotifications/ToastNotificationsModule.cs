using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.ToastNotifications;

/// <summary>
/// The module that the module catalogs name as ToastNotificationsModule.
/// </summary>
public sealed class ToastNotificationsModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
