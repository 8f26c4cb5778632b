/*
 * Prism module that registers MruBrowserViewModel and its MruBrowserView.
 */
using ZallaRen.WpfClient;
using Prism.Ioc;
using Prism.Modularity;
using Unity;

namespace Belnetor.MainApp.Modules.RecentExpressions;

public class MruBrowserModule : IModule
{
    private readonly IUnityContainer m_container;

    public MruBrowserModule(IUnityContainer container)
    {
        m_container = container;
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        // Registration goes through the injected Unity container, not the registry Prism passes
        // in. OnInitialized does nothing.
        m_container.RegisterType<MruBrowserViewModel>();
        m_container.RegisterType<IView<MruBrowserViewModel>, MruBrowserView>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
