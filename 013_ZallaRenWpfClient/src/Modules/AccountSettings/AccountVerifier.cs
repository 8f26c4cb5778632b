using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Unity;
using Unity.Lifetime;
using ZallaRen.AccountSettings;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Services.Events;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WindowsClient.OAuth;

namespace ZallaRen.WpfClient.Modules.AccountSettings
{
	/// <summary>
	/// Checks the user's account against the data server: signing in with the stored settings, or
	/// (for the settings dialog) with the edited ones, through connectors made for them in a child
	/// container whose settings repository serves only that configuration.
	/// </summary>
	public sealed class AccountVerifier
	{
		private readonly IUnityContainer m_container;

		public AccountVerifier(IUnityContainer container)
		{
			m_container = container;
		}

		/// <summary>
		/// Signs in with the stored settings; a refused sign-in or an unreachable server throws.
		/// </summary>
		public Task VerifyAsync(CancellationToken cancellationToken = default)
			=> m_container.Resolve<IWebConnector>().EnsureLoggedIn().WaitAsync(cancellationToken);

		/// <summary>
		/// Signs in with the configuration being edited; the failure, if any, is left in
		/// <see cref="SavableContext.ServerValidationException"/>. Cancelling throws.
		/// </summary>
		public async Task VerifyAsync(SavableContext context, CancellationToken cancellationToken)
		{
			using var container = m_container.CreateChildContainer();
			container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
			var configuration = (IConnectorConfiguration)context.ConnectorConfiguration;
			container.RegisterInstance<ISettingsRepository>(new ValidationSettingsRepository(new ValidationCommunicationState(), configuration));
			container.RegisterInstance<Func<IConnectorConfiguration>>(() => configuration);
			OAuthConnectorConfiguration.RegisterFacadeWebConnector(container);

			try
			{
				await container.Resolve<IWebConnector>().EnsureLoggedIn().WaitAsync(cancellationToken).ConfigureAwait(false);
				context.ServerValidationException = null;
			}
			catch (Exception ex) when (!cancellationToken.IsCancellationRequested)
			{
				context.ServerValidationException = ex;
			}
		}

		/// <summary>
		/// How the stored user signs in (the server's account login status).
		/// </summary>
		public async Task<AccountLoginStatus?> VerifyAccountInformation(CancellationToken cancellationToken)
		{
			var (info, _) = await m_container.Resolve<IAccountInformationHandler>().GetAccountLoginStatus(cancellationToken).ConfigureAwait(false);
			return info;
		}

		/// <summary>
		/// The settings repository of a verification: it serves the configuration being verified
		/// and a communication state of its own, and stores nothing.
		/// </summary>
		public sealed class ValidationSettingsRepository : ISettingsRepository
		{
			private readonly ICommunicationState m_state;
			private readonly IConnectorConfiguration m_configuration;

			public ValidationSettingsRepository(ICommunicationState state, IConnectorConfiguration configuration)
			{
				m_state = state;
				m_configuration = configuration;
			}

			public IResolver Resolver => throw new NotSupportedException("A verification has no resolver of its own.");

			public Task<T> Load<T>(string name, LoadOptions loadOptions, CachePreference cachePreference) => Task.FromResult(Get<T>());

			public Task<T>[] LoadAll<T>() => [Load<T>(null!, LoadOptions.None, CachePreference.DownloadIfExpired)];

			public Task<T>[] LoadAll<T>(LoadOptions loadOptions) => LoadAll<T>();

			public Task<T> Save<T>(T settings) => Task.FromResult(settings);

			public Task<T> Save<T>(T settings, SaveOptions saveOptions) => Task.FromResult(settings);

			public Task<T> Save<T>(T settings, string name, SaveOptions saveOptions) => Task.FromResult(settings);

			public void Subscribe<T>(Func<Func<T>, Task> action, ThreadingMethod threadingMethod, bool weakReference)
			{
			}

			public void RegisterSetting<TFrom, TTo>(string name, ISettingsSource[] sourceConfiguration, IDictionary<string, object> defaultOverrides)
				where TTo : TFrom, ISettings
				=> throw new NotSupportedException();

			public void ClearRegistrations<T>() => throw new NotSupportedException();

			public void AddTypeMapping<TFrom, TTo>() where TTo : TFrom, ISettings => throw new NotSupportedException();

			public void AddTypeMapping<TFrom, TTo>(string name) where TTo : TFrom, ISettings => throw new NotSupportedException();

			private T Get<T>()
			{
				if (m_configuration is T configuration)
					return configuration;
				if (m_state is T state)
					return state;
				throw new NotSupportedException($"A verification has no {typeof(T).Name} settings.");
			}
		}

		/// <summary>
		/// The communication state of a verification, kept in memory for its duration.
		/// </summary>
		public sealed class ValidationCommunicationState : ICommunicationState
		{
			public string PreferredServer { get; set; } = string.Empty;
			public DateTime TimeForLastServerSelection { get; set; }
			public string Department { get; set; } = string.Empty;
			public IEnumerable<string> ServerList { get; set; } = [];
			public bool IsFixedServerList => false;
			public IEnumerable<string> UserRoles { get; set; } = [];
			public IEnumerable<string> UserGroups { get; set; } = [];
			public string UserFullName { get; set; } = string.Empty;
			public int GkUserId { get; set; }
			public string UserTracker { get; set; } = string.Empty;
			public string EscapedServiceName { get; set; } = string.Empty;
			public DateTime TimeForLastServerOrderTest { get; set; }
			public string LastCertificateThumbnail { get; set; } = string.Empty;
			public IDictionary<string, int> OrderTestServerFailCount { get; } = new Dictionary<string, int>();
		}
	}
}
