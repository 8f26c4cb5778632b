/*
 * Base class for application startup on a Unity container. The static constructor sets SQLite
 * environment variables and the connection pool once per process. `Run` then follows a fixed
 * order: configure log4net, create the logger, route SQLite log events to a logger by severity,
 * create the container, register shared services, and finally call the subclass's `RunCore`.
 * Subclasses may override each step, but `Run` throws if the created logger or container is null.
 * Disposing releases the container.
 */
using System;
using System.Configuration;
using log4net;
using Microsoft.Win32;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Utilities;
using ZallaRen.Logging;
using ZallaRen.Logging.Log4Net;
using ZallaRen.Utilities.Async;
using ZallaRen.Unity.Extensions;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using ZallaRen.Common;
using ZallaRen.Common.Logging;

namespace ZallaRen.Unity
{
    public abstract class UnityBootstrapper : IDisposable
    {
        /// <summary>
        /// Shared root key for both the "HKLM" and "HKCU" registry accessor registrations below.
        /// </summary>
        public const string RegistryRootKey = @"SOFTWARE\Quanovel Financial";

        static UnityBootstrapper()
        {
            // Set in the static constructor, so they are in place before `Run` first touches
            // SQLite.
            Environment.SetEnvironmentVariable("No_SQLiteFunctions", "1");
            Environment.SetEnvironmentVariable("No_SQLiteXmlConfigFile", "1");
            SQLiteConnection.ConnectionPool = new SqliteConnectionPool();
            LogManager.GetRepository(typeof(UnityBootstrapper).Assembly);
        }

        public IUnityContainer? Container { get; private set; }

        protected ILogger? Logger { get; private set; }

        public void Run()
        {
            ConfigureLogger();

            // Created after `ConfigureLogger` so the logger uses whatever log4net configuration
            // was just loaded.
            Logger = CreateLogger();

            if (Logger == null)
            {
                throw new InvalidOperationException("The ILogger is required and cannot be null.");
            }

            Logger.LogInfo("Run application.");

            // The default handler is removed so SQLite messages reach only the handler attached
            // below.
            SQLiteLog.Initialize();
            SQLiteLog.RemoveDefaultHandler();

            var sqliteLogger = CreateLogger(typeof(SQLiteLog));

            SQLiteLog.Log += (s, e) =>
            {
                if (e == null) { return; }

                var message = e.Message;
                var errorCode = e.ErrorCode;

                // The code may arrive boxed as the enum or as an int, and both are cast to int.
                // Masking with 0xFF keeps the primary code, e.g. 284 (0x11C) becomes 28 (0x1C)
                // before matching. Codes matching none of the three cases are not logged.
                if (errorCode is SQLiteErrorCode ||
                    errorCode is int)
                {
                    switch (((int)errorCode) & 0xFF)
                    {
                        case (int)SQLiteErrorCode.Notice:
                            sqliteLogger.LogInfoFormat("ErrorCode {0}: {1}", errorCode, message);
                            break;

                        case (int)SQLiteErrorCode.Warning:
                            sqliteLogger.LogWarningFormat("ErrorCode {0}: {1}", errorCode, message);
                            break;

                        case (int)SQLiteErrorCode.Error:
                            sqliteLogger.LogErrorFormat("ErrorCode {0}: {1}", errorCode, message);
                            break;
                    }
                }
            };

            // `ConfigureContainer` uses `Container!`, so the container must be set and checked
            // before that call.
            Container = CreateContainer();

            if (Container == null)
            {
                throw new InvalidOperationException("The IUnityContainer is required and cannot be null.");
            }

            Logger.LogDebug("Configuring container.");

            ConfigureContainer();

            Logger.LogDebug("Running application");

            // Runs last, after logging and all base registrations are in place.
            RunCore();
        }

        protected abstract void RunCore();

        /// <summary>
        /// log4net is configured only when the application config has a "log4net" section;
        /// otherwise it is left unconfigured.
        /// </summary>
        protected virtual void ConfigureLogger()
        {
            if (ConfigurationManager.GetSection("log4net") != null)
            {
                log4net.Config.XmlConfigurator.Configure(
                    LogManager.GetRepository(typeof(UnityBootstrapper).Assembly));
            }
        }

        [return: NotNull]
        protected virtual IUnityContainer CreateContainer()
        {
            return new UnityContainer();
        }

        [return: NotNull]
        protected virtual ILogger CreateLogger()
        {
            return CreateLogger(GetType());
        }

        /// <summary>
        /// Static so any code can obtain a logger for a type; the logger is fetched from the
        /// repository named "log4net-default-repository".
        /// </summary>
        public static ILogger CreateLogger(Type type)
        {
            return new LoggerAdapter(
                LogManager.GetLogger("log4net-default-repository", type));
        }

        protected virtual void ConfigureContainer()
        {
            // `ContainerControlledLifetimeManager` gives one shared instance per container.
            Container!.RegisterType<IResolver, UnityContainerAdapter>(
                new ContainerControlledLifetimeManager());

            Container.AddNewExtension<LoggerFactoryExtension>();

            Container.RegisterType<IApplicationLogging, ApplicationLogging>(
                new ContainerControlledLifetimeManager());

            DefaultErrorRegistration.Register(Container);

            // Two named registrations of the same interface differ only in hive; consumers pick
            // one by the name "HKLM" or "HKCU".
            Container.RegisterType<IRegistryAccessor, RegistryAccessor>(
                "HKLM",
                new ExternallyControlledLifetimeManagerEx(),
                new InjectionConstructor(RegistryHive.LocalMachine, RegistryRootKey));

            Container.RegisterType<IRegistryAccessor, RegistryAccessor>(
                "HKCU",
                new ExternallyControlledLifetimeManagerEx(),
                new InjectionConstructor(RegistryHive.CurrentUser, RegistryRootKey));

            Container.RegisterType<IFileAccessor, FileOnDisk>(new ExternallyControlledLifetimeManagerEx());

            Container.RegisterType<ITemporaryFileManager, TemporaryFileManager>(new ContainerControlledLifetimeManager());

            Container.RegisterType<IClock, Clock>(new ExternallyControlledLifetimeManagerEx());

            Container.RegisterType<IStopwatchFactory, StopwatchFactory>(new ExternallyControlledLifetimeManagerEx());

            Container.RegisterType<IConverter, Converter>(new ExternallyControlledLifetimeManagerEx());

            Container.RegisterType<IGuidGenerator, GuidGenerator>(new ExternallyControlledLifetimeManagerEx());

            Container.RegisterType<IProcessStart, ProcessStarter>(new ExternallyControlledLifetimeManagerEx());

            Container.RegisterType<Communication.IMimeTypeProvider, Communication.MimeTypeProvider>();

            Container.RegisterInstanceIfMissing<IForeground>(() => NoForeground.Instance);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases the container, so the finalizer does nothing. Because
        /// `Container` is set to null afterwards, a second `Dispose` is a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            var container = Container;
            if (disposing && container != null)
            {
                container.Dispose();
                Container = null;
            }
        }

        ~UnityBootstrapper()
        {
            Dispose(false);
        }
    }
}
