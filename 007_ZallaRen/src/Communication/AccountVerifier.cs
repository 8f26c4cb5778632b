using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AccountSettings;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Download;
using ZallaRen.Services.Events;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;

namespace ZallaRen.Communication
{
	/// <summary>
	/// Checks the user's account against the data server: signing in with the saved settings (at
	/// start and after a change of profile), signing in with the settings being edited before they
	/// are saved, and asking how the user signs in.
	/// </summary>
	public sealed class AccountVerifier
	{
		private readonly IWebConnector m_webConnector;
		private readonly IAccountInformationHandler m_accountInformationHandler;
		private readonly Func<IConnectorConfiguration> m_configuration;
		private readonly ILogger m_logger;
		private readonly IUserRoleDownloader m_userRoleDownloader;
		private readonly IAccountRoleSource m_accountRoleSource;
		private readonly IEventAgency m_events;

		public AccountVerifier(IWebConnector webConnector, IAccountInformationHandler accountInformationHandler, Func<IConnectorConfiguration> configuration, ILogger logger,
			IUserRoleDownloader userRoleDownloader, IAccountRoleSource accountRoleSource, IEventAgency events)
		{
			m_webConnector = webConnector;
			m_accountInformationHandler = accountInformationHandler;
			m_configuration = configuration;
			m_logger = logger;
			m_userRoleDownloader = userRoleDownloader;
			m_accountRoleSource = accountRoleSource;
			m_events = events;
		}

		public Task VerifyAsync() => VerifyAsync(CancellationToken.None);

		/// <summary>
		/// Signs in with the saved settings; a refused account or an unreachable server is an
		/// exception. The account's access is then handed to the role source: the access of the
		/// roles of the shared role configuration that the server names for the account. Every
		/// program signs in through this; LoginCompleteEvent then tells that the access is there.
		/// </summary>
		public async Task VerifyAsync(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			await m_webConnector.EnsureLoggedIn().WaitAsync(cancellationToken).ConfigureAwait(false);

			var accountRoles = await m_webConnector.DownloadJsonAsync<string[]>("AccountRoles", null, cancellationToken).ConfigureAwait(false) ?? Array.Empty<string>();
			var roles = (await m_userRoleDownloader.DownloadUserRoles().ConfigureAwait(false))
				.Where(role => accountRoles.Contains(role.Item1)).Select(role => role.Item2).ToList();
			m_accountRoleSource.SetAccountAccess(string.Join(", ", roles.Select(role => role.Title).Where(title => title.Length > 0)),
				roles.SelectMany(role => role.Access ?? Enumerable.Empty<string>()).ToHashSet());
			await m_events.GetEvent<LoginCompleteEvent, LoginCompleteEventPayload>().Publish(new LoginCompleteEventPayload()).ConfigureAwait(false);
		}

		/// <summary>
		/// Signs in with the edited settings of the settings dialog, which are not saved yet; a
		/// failure is kept in the context for the pages, a cancellation is thrown.
		/// </summary>
		public async Task VerifyAsync(SavableContext context, CancellationToken cancellationToken)
		{
			IConnectorConfiguration configuration = context.ConnectorConfiguration;
			try
			{
				using var requestor = new WebConnectorRequestor(() => configuration);
				var connector = new WebConnector(() => configuration, requestor, m_logger);
				var (status, _) = await new AccountInformationHandler(connector, () => configuration)
					.GetAccountLoginStatus(cancellationToken).ConfigureAwait(false);
				// An account of an external provider signs in through the provider, not with a
				// password: that it is known to the server is what can be checked here.
				if (!AccountInformationHandler.IsThirdParty(status))
					await connector.EnsureLoggedIn().WaitAsync(cancellationToken).ConfigureAwait(false);
				context.ServerValidationException = null;
			}
			catch (Exception ex) when (!ex.IsOperationCanceled())
			{
				m_logger.LogWarning(ex, $"The account {configuration.UserName} was not verified.");
				context.ServerValidationException = ex;
			}
		}

		/// <summary>
		/// How the configured user signs in; null while no user is configured.
		/// </summary>
		public async Task<AccountLoginStatus?> VerifyAccountInformation(CancellationToken cancellationToken)
		{
			if (string.IsNullOrEmpty(m_configuration().UserName))
				return null;
			var (status, _) = await m_accountInformationHandler.GetAccountLoginStatus(cancellationToken).ConfigureAwait(false);
			return status;
		}

		/// <summary>
		/// A settings repository that holds only the given connector settings and a communication
		/// state in memory, so that a connector can be tried with settings that are not saved.
		/// What is saved stays in memory; other settings are not held.
		/// </summary>
		public sealed class ValidationSettingsRepository : ISettingsRepository
		{
			private readonly ICommunicationState m_communicationState;
			private readonly IConnectorConfiguration m_configuration;

			public ValidationSettingsRepository(ICommunicationState communicationState, IConnectorConfiguration configuration)
			{
				m_communicationState = communicationState;
				m_configuration = configuration;
			}

			public IResolver Resolver => throw new NotSupportedException("The validation settings have no resolver.");

			public Task<T> Load<T>(string name, LoadOptions loadOptions, CachePreference cachePreference)
			{
				if (m_configuration is T configuration)
					return Task.FromResult(configuration);
				if (m_communicationState is T state)
					return Task.FromResult(state);
				throw new InvalidOperationException($"The validation settings hold no {typeof(T).Name}.");
			}

			public Task<T>[] LoadAll<T>() => LoadAll<T>(LoadOptions.None);

			public Task<T>[] LoadAll<T>(LoadOptions loadOptions) => new[] { Load<T>(null!, loadOptions, CachePreference.AvoidCache) };

			public Task<T> Save<T>(T settings) => Task.FromResult(settings);

			public Task<T> Save<T>(T settings, SaveOptions saveOptions) => Task.FromResult(settings);

			public Task<T> Save<T>(T settings, string name, SaveOptions saveOptions) => Task.FromResult(settings);

			public void Subscribe<T>(Func<Func<T>, Task> action, ThreadingMethod threadingMethod, bool weakReference)
			{
			}

			public void RegisterSetting<TFrom, TTo>(string name, ISettingsSource[] sourceConfiguration, IDictionary<string, object> defaultOverrides)
				where TTo : TFrom, ISettings
			{
			}

			public void ClearRegistrations<T>()
			{
			}

			public void AddTypeMapping<TFrom, TTo>() where TTo : TFrom, ISettings
			{
			}

			public void AddTypeMapping<TFrom, TTo>(string name) where TTo : TFrom, ISettings
			{
			}
		}

		/// <summary>
		/// The communication state of a trial sign-in: kept in memory only.
		/// </summary>
		public sealed class ValidationCommunicationState : ICommunicationState
		{
			public string PreferredServer { get; set; }

			public DateTime TimeForLastServerSelection { get; set; }

			public string Department { get; set; }

			public IEnumerable<string> ServerList { get; set; }

			public bool IsFixedServerList => false;

			public IEnumerable<string> UserRoles { get; set; }

			public IEnumerable<string> UserGroups { get; set; }

			public string UserFullName { get; set; }

			public int GkUserId { get; set; }

			public string UserTracker { get; set; }

			public string EscapedServiceName { get; set; }

			public DateTime TimeForLastServerOrderTest { get; set; }

			public string LastCertificateThumbnail { get; set; }

			public IDictionary<string, int> OrderTestServerFailCount { get; } = new Dictionary<string, int>();
		}
	}
}
