using Prism.Ioc;
using Prism.Modularity;
using Unity;
using ZallaRen.AccountSettings;
using ZallaRen.Communication.Download;
using ZallaRen.Providers;
using ZallaRen.WindowsClient.OAuth;

namespace ZallaRen.WpfClient.Modules.ThirdPartyLogin;

/// <summary>
/// Signs in through the account provider: the token provider interfaces go to the one
/// authentication instance of the container, in place of any registered before.
/// </summary>
public sealed class ThirdPartyLoginModule : IModule
{
    private readonly IUnityContainer m_container;

    public ThirdPartyLoginModule(IUnityContainer container)
    {
        m_container = container;
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        RegisterAuthentication(m_container);
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }

    public static void RegisterAuthentication(IUnityContainer container)
    {
        container.RegisterSingleton<QuanovelMainAppThirdPartyAuthenticationSilent>();
        container.RegisterFactory<ITokenProvider>(c => c.Resolve<QuanovelMainAppThirdPartyAuthenticationSilent>());
        container.RegisterFactory<ITokenProviderStatus>(c => c.Resolve<QuanovelMainAppThirdPartyAuthenticationSilent>());
        container.RegisterFactory<IExternalTokenProvider>(c => c.Resolve<QuanovelMainAppThirdPartyAuthenticationSilent>());
    }
}
