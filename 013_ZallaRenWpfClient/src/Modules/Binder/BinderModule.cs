using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.Binder;

/// <summary>
/// Registers the binder windows' controller.
/// </summary>
public sealed class BinderModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterSingleton<IBinderWindowController, BinderWindowController>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
