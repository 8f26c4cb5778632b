/*
 * Sets up logging, the Unity container and startup for the COM API. ConfigureContainer adds this
 * component's services to the base registrations, and picks a product information source from the
 * assembly version. RunCore needs stored credentials and blocks until the account is verified. It
 * then starts the hourly, daily and five-minute maintenance handlers that scavenge caches and send
 * usage counts. Dispose stores pending usage counts and stops those handlers, and it works whether
 * or not RunCore finished.
 */
using System;
using System.Diagnostics;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.AutomaticUpdates;
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Analytics.Lists;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Logging;
using ZallaRen.Logging.Log4Net;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WindowsClient.OAuth;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;

namespace Belnetor.ComApi
{
    public sealed class Bootstrapper : AnalyticsBootstrapper<DefaultAnalyticsConfigurator, ApplicationInformation>
    {
        protected override void ConfigureLogger()
        {
            ApplicationLogging.ConfigureClientLogging("Belnetor.ComApi.err.log");
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            TaskUtilities.ConfigureVerify(() => { });

            // Container-controlled lifetime makes this one error service instance shared by every
            // resolution from this container.
            Container.RegisterType<IErrorsService, NullErrorService>(new ContainerControlledLifetimeManager());

            ZallaRen.Common.Logging.ILogger logger = Logger;
            if (typeof(Bootstrapper).Assembly.GetName().Version == new Version(0, 0, 0, 0))
            {
                logger.LogInfo("Starting development build. ");
                Container.RegisterType<IWindowsInstallerProductInformation, DummyWindowsInstallerProductInformation>(new ExternallyControlledLifetimeManagerEx(), new InjectionConstructor("Quanovel", false, new Version(0, 0, 0, 0), string.Empty, string.Empty));
            }
            else
            {
                // The partial constructor supplies only the product name and the registry accessor
                // registered under the name "HKLM".
                Container.RegisterType<IWindowsInstallerProductInformation, WindowsInstallerProductInformation>(new ExternallyControlledLifetimeManagerEx(), new PartialInjectionConstructor("Quanovel", new ResolvedParameter<IRegistryAccessor>("HKLM")));
            }

            Container.RegisterSingleton<IForeground, SynchronizedForeground>();

            // The per-document resolver wraps this same container, so per-document lookups see
            // every registration made here.
            Container.RegisterInstance<IPerDocumentResolver>(new PerDocumentUnityContainerAdapter(Container));

            // The database and the calculation engine are single instances for the container's
            // lifetime, so every connection call that resolves them shares the same objects.
            Container.RegisterType<IDatabase, Database>(new ContainerControlledLifetimeManager());
            Container.RegisterType<ICalculationEngine, CalculationEngine>(new ContainerControlledLifetimeManager());

            OAuthConnectorConfiguration.RegisterFacadeWebConnector(Container);
        }

        protected override void RunCore()
        {
            Logger.LogInfo("Starting");

            // Result blocks synchronously on loading the stored settings.
            IConnectorConfiguration configuration = Container.Resolve<ISettingsRepository>().Load<IConnectorConfiguration>().Result;
            // Startup stops only when both values are empty; a stored user name alone, or a
            // password alone, lets startup go on.
            if (string.IsNullOrEmpty(configuration.UserName) && string.IsNullOrEmpty(configuration.Password))
                throw new InvalidOperationException("User name and password not set, please start the Quanovel application and login.");

            // Downloads are switched on before verification, so the account check and later
            // requests can reach the network.
            AllowDownloads.IsAllowed = true;
            // Blocks until signed in and the account's roles are read, so a failed login makes
            // Run, and thus portal creation, throw.
            Container.Resolve<AccountVerifier>().VerifyAsync().Wait();

            Container.Resolve<IResetManager>().NotifyInitializationCompleted();
            // The counter key joins the host process name and bitness; a 64-bit process named
            // "host" counts as "Belnetor.ComApi.Start.host.x64".
            Container.Resolve<IUsageCounter>().Increment("Belnetor.ComApi.Start."+ Process.GetCurrentProcess().ProcessName +"."+ (Environment.Is64BitProcess ? "x64" : "x86"));

            // Events only start after a successful login; Dispose tolerates this field being unset
            // when RunCore did not complete.
            m_maintenanceEvents = new MaintenanceEvents();
            // Each hourly tick runs an incremental update of the dictionary attribute source,
            // resolved from the container at the time of the tick.
            m_maintenanceEvents.Hourly += (sender, e) => Container.Resolve<IDictionaryAttributeCollectionSource>().DoIncrementalUpdate(true);
            // Each daily tick scavenges the caches of five registration areas in turn, each
            // through the shared container.
            m_maintenanceEvents.Daily += (sender, e) => DefaultDataSeriesRegistration.ScavengeCaches(Container);
            m_maintenanceEvents.Daily += (sender, e) => DefaultListsRegistration.ScavengeCaches(Container);
            m_maintenanceEvents.Daily += (sender, e) => DefaultMacroProviderRegistration.ScavengeCaches(Container);
            m_maintenanceEvents.Daily += (sender, e) => DefaultCalculatedSeriesRegistration.ScavengeCaches(Container);
            m_maintenanceEvents.Daily += (sender, e) => DefaultCommunicationRegistration.ScavengeCaches(Container);
            // The usage container is resolved before the five-minute handler is attached, because
            // that handler reads this field on every tick.
            m_usageCounter = Container.Resolve<IUsageCounterContainer>();
            m_maintenanceEvents.FiveMinutes += (sender, e) => m_usageCounter.StoreAndSend();
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, and then the remaining counts are stored. The null
            // checks cover the case where RunCore threw before these fields were set.
            base.Dispose(disposing);

            if (disposing)
            {
                m_usageCounter?.Store();
                m_maintenanceEvents?.Dispose();
            }
        }

        private MaintenanceEvents m_maintenanceEvents;
        private IUsageCounterContainer m_usageCounter;
    }
}
