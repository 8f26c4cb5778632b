using System;
using System.Reflection;
using System.Windows;
using ZallaRen.Communication;
using ZallaRen.Logging;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Communication;
using ZallaRen.WpfClient.Composite;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using Prism.Events;
using ZallaRen.Utilities.Async;
using ZallaRen.Unity;
using Unity;
using Unity.Resolution;
using Prism.Logging;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.WpfClient.ClientCommon
{
	/// <summary>
	/// Servers as the base for all client bootstrappers. Allows for some shared
	/// initialization for any client.
	/// </summary>
	public abstract class ClientBootstrapper : CompositeBootstrapper
	{
		/// <summary>
		/// Kept for SetAutomatedUserCredentials, which reads the command-line credentials after
		/// construction.
		/// </summary>
		private readonly CommandLineHandler m_commandLineHandler;

		protected ClientBootstrapper(CommandLineHandler commandLineHandler)
		{
			m_commandLineHandler = commandLineHandler;
			InitializeAsEmbedded = commandLineHandler.InitializeAsEmbedded;
		}

		/// <summary>
		/// Configures any delayed logging system.
		/// </summary>
		/// <remarks>
		/// Current logging system is defered to a point in time when user credentials are available.
		/// </remarks>
		protected override void ConfigureLogger()
		{
			// Logging is manully handled by the sub classes, because the user credentials
			// might not be available at this point in time.
		}

		/// <summary>
		/// Explicitly supplies user name and password and instructs any affected component to perform a full reset
		/// </summary>
		/// <param name="userName">User name as supplied by settings</param>
		/// <param name="password">Password as supplied by settings</param>
		/// <remarks>
		/// This CredentialsReset might be called when the Client has already been initialized.
		/// </remarks>
		public void ResetCredentials(string userName, string password)
		{
			if (userName == null) throw new ArgumentNullException(nameof(userName));
			if (password == null) throw new ArgumentNullException(nameof(password));

			var settingsRepository = Container.Resolve<ISettingsRepository>();

			// A full reset runs only when the stored credentials actually change, so passing the
			// same values again does nothing beyond saving.
			if (SetCredentials(userName, password, settingsRepository))
				Container.Resolve<IResetManager>().Reset();
		}

		/// <summary>
		/// Resets the proxy credentials.
		/// </summary>
		/// <param name="proxyUserName">Username for authentication against the web proxy.</param>
		/// <param name="proxyPassword">Password for authentication against the web proxy.</param>
		/// <remarks>
		/// This ResetProxyCredentials might be called when the Client has already been initialized.
		/// </remarks>
		public void ResetProxyCredentials(string proxyUserName, string proxyPassword)
		{
			if (proxyUserName == null) throw new ArgumentException("ProxyUserName must not be null", nameof(proxyUserName));
			if (proxyPassword == null) throw new ArgumentException("ProxyPassword must not be null", nameof(proxyPassword));

			var settingsRepository = Container.Resolve<ISettingsRepository>();

			// Same rule as for user credentials: the reset runs only when the proxy values differ
			// from the stored ones.
			if (SetProxyCredentials(proxyUserName, proxyPassword, settingsRepository)) 
				Container.Resolve<IResetManager>().Reset();
		}

		/// <summary>
		/// Gets a value indicating whether this is the embedded application part of another process. 
		/// If <c>true</c>, circumvent some client behaviors that blocks the normal behavior in embedded
		/// usage. This typically include the disabling of communication with central services for licensing
		/// and automated error reporting.
		/// </summary>
		protected bool InitializeAsEmbedded { get; }

		/// <summary>
		/// Setup daily clean up of the temporary files.
		/// </summary>
		protected void RegisterDailyTemporaryFileCleanup()
		{
			// The subscription uses a strong reference and runs on a background thread, so the
			// cleanup keeps firing for the life of the event aggregator.
			Container.Resolve<IEventAggregator>()
				.GetEvent<DailyTaskEvent>()
				.Subscribe(e => Container.Resolve<ITemporaryFileManager>().ScavengeCache(), ThreadOption.BackgroundThread, true);
		}

		/// <summary>
		/// Returns true only when startup may continue; isShuttingDown tells the caller whether
		/// Shutdown has already been requested, so that false can be told apart from a request to
		/// retry.
		/// </summary>
		protected bool EnsureCredentials(ISettingsRepository settingsRepository, out bool isShuttingDown)
		{
			var progressTrackerController = Container.Resolve<IProgressTrackerController>();
			isShuttingDown = false;
			// Ensure user setup
			IConnectorConfiguration configuration = settingsRepository.Load<IConnectorConfiguration>().Result;
			// Either a user name or a password alone counts as having credentials.
			bool hasCredentials = !string.IsNullOrEmpty(configuration.UserName) || !string.IsNullOrEmpty(configuration.Password);
			if (!hasCredentials)
			{
				Logger.LogDebug($"EnsureCredentials: User has no credentials.");

				bool? dialogResult = Container.Resolve<ISettingsController>().ShowSettings();

				Logger.LogDebugFormat("EnsureCredentials: Dialog result {0}.", dialogResult);
			}

			// Reloaded because the settings dialog may have saved new credentials.
			configuration = settingsRepository.Load<IConnectorConfiguration>().Result;

			// Embedded instances continue with no credentials at all instead of shutting down.
			if (string.IsNullOrEmpty(configuration.UserName) && string.IsNullOrEmpty(configuration.Password) && !InitializeAsEmbedded)
			{
				Logger.LogError("EnsureCredentials: Still no credentials, shutting down.");

				Application.Current.Shutdown();
				isShuttingDown = true;
				return false;
			}

			// Verification runs only when credentials existed before the dialog; credentials
			// entered in the dialog just now are not verified here.
			if (hasCredentials && !InitializeAsEmbedded)
			{
				// External automated systems only test the log in credentials -
				// so we don't burden them with a network connection stability test
				var cancellationTokenSource = new System.Threading.CancellationTokenSource();
				try
				{
					var task = Container.Resolve<AccountVerifier>()
						.VerifyAsync(cancellationTokenSource.Token);
					progressTrackerController.ShowProgressTracker(task, cancellationTokenSource, "Verifying user account...");
					// Blocks the calling thread until verification ends; a failure or cancellation
					// surfaces as an exception caught below.
					task.Wait();
				}
				catch (Exception ex)
				{
					// Cancellation from the progress tracker is treated as the user quitting, not
					// as a communication error.
					if (cancellationTokenSource.IsCancellationRequested)
					{
						Logger.LogWarning(ex, "User cancelled verifying user credentials");

						Application.Current.Shutdown();
						isShuttingDown = true;
						return false;
					}

					var dlgResult = Container.Resolve<IMessageBoxFacade>()
						.ShowDialog(
							text: ex.UnwrapIfSingle().Message,
							caption: "Communication error",
							buttons: new (string name, string content)[] {
								("Settings", "Settings..."),
								("Report", "Report..."),
								("Continue", "Continue"),
								("Exit", "Exit"),
							},
							defaultButtonName: "Settings",
							cancelButtonName: "Continue",
							icon: TaskDialogIcon.Error
						);

					// "Continue" falls through to default and returns true, so startup proceeds
					// despite the failed verification; an empty result, which presumably means the
					// dialog was dismissed, returns false without shutting down.
					switch (dlgResult)
					{
						case "Settings":
							Container.Resolve<ISettingsController>().ShowSettings();
							// Returns false without setting isShuttingDown, leaving the caller to
							// decide whether to try again.
							return false;
						case "Report":
							Container.Resolve<IErrorSink>().ReportError(ex);
							Container.Resolve<IErrorNotificationController>().ShowDialog();
							Application.Current.Shutdown();

							isShuttingDown = true;
							return false;
						case "Exit":
							Application.Current.Shutdown();
							isShuttingDown = true;

							return false;
						case "":
							return false;
						default:
							break;
					}
				}
			}

			return true;
		}

		protected bool SetAutomatedUserCredentials(ISettingsRepository settingsRepository)
		{
			// Returns false when the command line supplied neither user nor proxy credentials, and
			// the settings are left untouched.
			if (!m_commandLineHandler.HasCredentials && !m_commandLineHandler.HasProxyCredentials) 
				return false;

			// Ensure that all properties has been registered
			DefaultCommunicationRegistration.RegisterConfiguration(settingsRepository);

			if (m_commandLineHandler.HasProxyCredentials)
				SetProxyCredentials(m_commandLineHandler.ProxyUserName, m_commandLineHandler.ProxyPassword, settingsRepository);

			if (m_commandLineHandler.HasCredentials)
				SetCredentials(m_commandLineHandler.UserName, m_commandLineHandler.Password, settingsRepository);

			return true;
		}

		/// <summary>
		/// Set and resets the settings file user credentials
		/// </summary>
		/// <param name="userName">The user name for authentication against the central web service.</param>
		/// <param name="password">The password for authentication against the central web service.</param>
		/// <param name="settingsRepository">The settings repository.</param>
		/// <returns><see langword="true"/> if the credentials was modified, otherwise <see langword="false"/></returns>
		private static bool SetCredentials(string userName, string password, ISettingsRepository settingsRepository)
		{
			// The settings are saved even when nothing changed; the return value only reports
			// whether a value differed.
			var configuration = settingsRepository.Load<IEditableConnectorConfiguration>().Result;
			bool wasModified = configuration.UserName != userName ||
			                   configuration.Password != password;
			configuration.UserName = userName;
			configuration.Password = password;

			settingsRepository.Save<IEditableConnectorConfiguration>(configuration).Wait();

			return wasModified;
		}

		/// <summary>
		/// Set and resets the settings file proxy credentials.
		/// </summary>
		/// <param name="userName">Username for authentication against the web proxy.</param>
		/// <param name="password">Password for authentication against the web proxy.</param>
		/// <param name="settingsRepository">The settings repository.</param>
		/// <returns><see langword="true"/> if the credentials was modified, otherwise <see langword="false"/></returns>
		private static bool SetProxyCredentials(string userName, string password, ISettingsRepository settingsRepository)
		{
			var configuration = settingsRepository.Load<IEditableConnectorConfiguration>().Result;
			bool wasModified = configuration.ProxyUserName != userName ||
			                   configuration.ProxyPassword != password;

			configuration.ProxyUserName = userName;
			configuration.ProxyPassword = password;

			settingsRepository.Save<IEditableConnectorConfiguration>(configuration).Wait();

			return wasModified;
		}
	}
}
