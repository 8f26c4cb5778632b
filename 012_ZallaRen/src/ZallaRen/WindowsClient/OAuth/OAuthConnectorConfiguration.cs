/*
 * Registers the web connectors, token providers and account handler as singletons in a Unity
 * container. One concrete authentication class backs the token provider, token status and external
 * token provider interfaces.
 */
using ZallaRen.AccountSettings;
using ZallaRen.Communication.Download;
using ZallaRen.Providers;
using ZallaRen.Unity;
using Unity;

namespace ZallaRen.WindowsClient.OAuth
{
    public static class OAuthConnectorConfiguration
    {
        public static void RegisterFacadeWebConnector(IUnityContainer container)
        {
            container.RegisterSingleton<WebConnector>();
            container.RegisterSingleton<AccessTokenWebConnector>();
            // IWebConnector resolves to the facade, while IWebConnectorNoLogin resolves to
            // WebConnector directly.
            container.RegisterSingleton<IWebConnector, FacadeWebConnector>();

            container.RegisterSingleton<QuanovelMainAppThirdPartyAuthenticationSilent>();
            // These three use the IfMissing variant, unlike the plain singleton registrations
            // around them.
            container.RegisterSingletonIfMissing<ITokenProvider, QuanovelMainAppThirdPartyAuthenticationSilent>();
            container.RegisterSingletonIfMissing<ITokenProviderStatus, QuanovelMainAppThirdPartyAuthenticationSilent>();
            container.RegisterSingletonIfMissing<IExternalTokenProvider, QuanovelMainAppThirdPartyAuthenticationSilent>();

            container.RegisterSingleton<IAccountInformationHandler, AccountInformationHandler>();
            container.RegisterSingleton<IWebConnectorNoLogin, WebConnector>();


        }
    }
}
