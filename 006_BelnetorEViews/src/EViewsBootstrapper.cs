/*
 * Starts the add-in through the shared application bootstrapper, whose base class calls these
 * overrides to set up logging, the module catalog and the container. Which product information
 * gets registered depends on whether the assembly carries a real version. After that, the EViews
 * services and the OAuth web connector are registered on top of the base registrations.
 */
using System;
using System.Windows;
using Belnetor.EViews.Infrastructure;
using Belnetor.EViews.Modules.MemorySettings;
using Belnetor.EViews.Modules.SeriesBrowser;
using Belnetor.EViews.Modules.SeriesUploader;
using ZallaRen.Analytics.AutomaticUpdates;
using ZallaRen.Logging;
using ZallaRen.Logging.Log4Net;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using ZallaRen.WindowsClient.OAuth;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ClientCommon;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityInformation;
using Prism.Modularity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Belnetor.EViews
{
    /// <summary>
    /// Sets up the add-in inside EViews. No shell window is made: EViews is the host, and the
    /// add-in only shows dialogs. Signing in waits for the first database call
    /// (UserCredentialsVerifier).
    /// </summary>
    internal sealed class EViewsBootstrapper : ApplicationBootstrapper<ApplicationInformation, EViewsAddInApplicationCapabilities, DefaultWpfClientConfigurator>
    {
        protected override void ConfigureLogger()
        {
            ApplicationLogging.ConfigureClientLogging("Belnetor.EViews.err.log");
        }

        protected override DependencyObject CreateShell() => null;

        /// <summary>
        /// Adds the five add-in modules after the modules the base catalog already lists, and Prism
        /// loads them from this catalog.
        /// </summary>
        protected override IModuleCatalog GetModuleCatalog() => base.GetModuleCatalog()
            .AddModule(typeof(MemorySettingsModule))
            .AddModule(typeof(SeriesUploaderModule))
            .AddModule(typeof(EntityInformationModule))
            .AddModule(typeof(EntityBrowserModule))
            .AddModule(typeof(SeriesBrowserModule));

        protected override void ConfigureContainer()
        {
            // Base registrations run first, so for the same type the later registrations below
            // replace them in Unity.
            base.ConfigureContainer();

            if (typeof(EViewsBootstrapper).Assembly.GetName().Version == new Version(0, 0, 0, 0))
            {
                Logger.LogInfo("Starting development build. ");
                Container.RegisterType<IWindowsInstallerProductInformation, DummyWindowsInstallerProductInformation>(new ExternallyControlledLifetimeManagerEx(), new InjectionConstructor("Quanovel", false, new Version(0, 0, 0, 0), string.Empty, string.Empty));
            }
            else
            {
                Container.RegisterType<IWindowsInstallerProductInformation, WindowsInstallerProductInformation>(new ExternallyControlledLifetimeManagerEx(), new PartialInjectionConstructor("Quanovel", new ResolvedParameter<IRegistryAccessor>("HKLM")));
            }

            DefaultEViewsRegistrations.Register(Container);
            // Singletons mean that every resolve of these interfaces in the add-in shares one
            // capabilities object, one credentials verifier and one help provider.
            Container
                .RegisterSingleton<IApplicationCapabilities, EViewsAddInApplicationCapabilities>()
                .RegisterSingleton<IUserCredentialsVerifier, UserCredentialsVerifier>()
                .RegisterSingleton<IHelpUriProvider, EViewsHelpUriProvider>()
                .RegisterInstance(EViewsAttributesBuilder.ForQuanovel());

            OAuthConnectorConfiguration.RegisterFacadeWebConnector(Container);
        }
    }
}
