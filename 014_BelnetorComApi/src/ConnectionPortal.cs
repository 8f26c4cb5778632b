/*
 * Wraps a bootstrapped application instance for a COM connection. The constructor sets two
 * AppContext switches, runs the Bootstrapper and lets the container inject services through
 * Initialize. Database and Version expose those services. Shutdown disposes the container and the
 * bootstrapper, after which Database throws. CreateInOwnAppDomain builds the portal by type name
 * in one lazily created domain shared by the process. It serializes those creations with a lock on
 * that domain.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Versioning;
using ZallaRen;
using ZallaRen.Logging;
using ZallaRen.Unity;
using ZallaRen.UsageStatistics;
using Unity;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Derives from MarshalByRefObject so it can be used across the AppDomain that
    /// CreateInOwnAppDomain creates (on .NET 10 the current one: see AppDomainPolyfills.cs).
    /// </summary>
    internal sealed class ConnectionPortal : MarshalByRefObject
    {
        /// <summary>
        /// The switches are set before the bootstrapper runs, so they are already in place for any
        /// web request made during login.
        /// </summary>
        public ConnectionPortal()
        {
            // Make .NET HttpWebRequests use a workaround
            AppContext.SetSwitch("Switch.System.ServiceModel.DisableUsingServicePointManagerSecurityProtocols", false);
            // Make .NET HttpWebRequests use a workaround
            AppContext.SetSwitch("Switch.System.Net.DontEnableSchUseStrongCrypto", false);

            try
            {
                m_bootstrapper = new Bootstrapper();
                // Run throws when credentials are missing or verification fails; the catch below
                // logs the error and rethrows, so no portal is created.
                m_bootstrapper.Run();

                // BuildUp calls the [InjectionMethod] Initialize with arguments resolved from the
                // container.
                m_bootstrapper.Container.BuildUp(this);
            }
            catch (Exception ex)
            {
                // A static logger is created here because m_logger may not be set yet when
                // construction fails.
                UnityBootstrapper.CreateLogger(typeof(ConnectionPortal)).LogError(ex, "Failed to initialize ConnectionPortal");
                throw;
            }
        }

        [InjectionMethod]
        public void Initialize(ZallaRen.Common.Logging.ILogger logger, IResolver resolver, IApplicationInformation appInfo, IUsageCounter usageCounter)
        {
            m_logger = logger;
            m_resolver = resolver;
            m_appInfo = appInfo;
            m_usageCounter = usageCounter;

            // The database is resolved once and kept, so Database hands out the same instance
            // until Shutdown clears it.
            m_database = m_resolver.Resolve<IDatabase>();
        }

        public IDatabase Database
        {
            get
            {
                // After Shutdown, m_database is null and every Database access throws.
                if (m_database == null)
                    throw new InvalidOperationException("The connection has been closed");

                return m_database;
            }
        }

        public int[] Version
        {
            get
            {
                Version version = m_appInfo.ClientApplicationVersion;
                return new[] { version.Major, version.Minor, version.Build };
            }
        }

        public void ReportAppUsage(string appName)
        {
            // The key is "COMAPI.AppLaunch." plus the host name, for example
            // "COMAPI.AppLaunch.host".
            m_usageCounter?.Increment("COMAPI.AppLaunch." + appName);
        }

        public void Shutdown()
        {
            try
            {
                // Clearing m_bootstrapper makes later calls do nothing. Errors are logged and not
                // rethrown, so Shutdown does not throw.
                if (m_bootstrapper != null)
                {
                    m_logger.LogInfo("Shutting down bootstrapper.");
                    // The container is disposed before the bootstrapper that owns it.
                    m_bootstrapper.Container.Dispose();
                    m_bootstrapper.Dispose();
                    m_bootstrapper = null;
                    m_database = null;
                    m_logger.LogDebug("Bootstrapper was shutdown.");
                }
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, "Unable to shutdown bootstrapper.");
            }
        }

        public static ConnectionPortal Create()
        {
            return new ConnectionPortal();
        }

        public static ConnectionPortal CreateInOwnAppDomain()
        {
            // The domain is created on the first call and reused afterwards; the lock also keeps
            // the resolve handler's add and remove from overlapping between calls.
            AppDomain appDomain = Domain.Value;

            lock (appDomain)
            {
                try
                {
                    // The handler lets the portal's type resolve to this already-loaded assembly
                    // during its creation by name and the cast: a COM host on .NET 10 loads this
                    // assembly in a load context of its own, where the by-name load does not look.
                    AppDomain.CurrentDomain.AssemblyResolve += ResolveThisAssembly;
                    object portal = appDomain.CreateInstanceAndUnwrap(typeof(ConnectionPortal).Assembly.FullName, typeof(ConnectionPortal).FullName);
                    return (ConnectionPortal)portal;
                }
                finally
                {
                    // The handler is removed even when creation or the cast fails, so it only
                    // affects this creation.
                    AppDomain.CurrentDomain.AssemblyResolve -= ResolveThisAssembly;
                }
            }
        }

        /// <summary>
        /// A null lease means the remoting proxy to this object never expires.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null; // Live forever
        }

        /// <summary>
        /// Only an exact match on the full name is answered; any other request gets null, so normal
        /// resolution continues.
        /// </summary>
        private static Assembly ResolveThisAssembly(object sender, ResolveEventArgs args)
        {
            Assembly thisAssembly = typeof(ConnectionPortal).Assembly;
            if (args.Name == thisAssembly.FullName)
                return thisAssembly;
            return null; // do default (loading it here would raise this event again)
        }

        /// <summary>
        /// The new domain uses this assembly's folder as its base, its .config file as
        /// configuration, and its target framework attribute when one is present.
        /// </summary>
        private static AppDomain CreateAppDomain()
        {
            string assemblyLocation = typeof(ConnectionPortal).Assembly.Location;

            AppDomainSetup appDomainSetup = new AppDomainSetup
            {
                LoaderOptimization = LoaderOptimization.SingleDomain,
                ApplicationName = "Quanovel COM API",
                ApplicationBase = Path.GetDirectoryName(assemblyLocation),
                ConfigurationFile = assemblyLocation + ".config",
                TargetFrameworkName = typeof(ConnectionPortal).Assembly.GetCustomAttribute<TargetFrameworkAttribute>()?.FrameworkName
            };
            return AppDomain.CreateDomain("QuanovelCOMAPIDomain", new Evidence(), appDomainSetup);
        }

        /// <summary>
        /// Lazy's default thread-safe mode makes CreateAppDomain run at most once per process, even
        /// when several threads call at the same time.
        /// </summary>
        private static readonly Lazy<AppDomain> Domain = new Lazy<AppDomain>(CreateAppDomain);

        private Bootstrapper m_bootstrapper;

        private IResolver m_resolver;

        private ZallaRen.Common.Logging.ILogger m_logger;

        private IDatabase m_database;

        private IApplicationInformation m_appInfo;

        private IUsageCounter m_usageCounter;
    }
}
