/*
 * Checks three parts of the main application's start without WPF or a server. The first test runs
 * the default export favorites loader over a fresh settings object and compares the list before
 * and after the user's edits. The second builds a container by hand, registering a server setting
 * before the web connector and sign-in handler, then loads that setting. SignInQuestion records
 * whether sign-in was asked and then fails the load. The third stores an address in an in-memory
 * registry and reads it back through the server URL configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Unity;
using Unity.Lifetime;
using Xunit;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Common.Dtos;
using ZallaRen.Communication.Download;
using ZallaRen.RecentSearches;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using ZallaRen.WindowsClient.OAuth;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ExportChart;
using ZallaRen.WpfClient.Modules.ExportChart.ViewModel;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// What the main application's start does after sign-in: the default export favorites are taken
/// in once (the user's own and those the user removed stay as they are), and again only when forced.
/// </summary>
public sealed class StartChainTests
{
    [Fact]
    public void DefaultExportFavoritesAreTakenInOnce()
    {
        // The settings come from a repository registered with no defaults and loaded
        // synchronously, so the favorites start from the repository's fresh state and only the
        // loader fills them.
        var settingsRepository = new SettingsRepository(null, NullLogger.Instance);
        settingsRepository.RegisterSetting<ExportFavoriteSettings, ExportFavoriteSettings>(null, [], null);
        var settings = settingsRepository.Load<ExportFavoriteSettings>().Result;
        var loader = new DefaultExportFavoritesLoader(settings);

        loader.LoadDefaults(false);
        var defaults = settings.Favorites.ToList();
        // Simulates the user's edits between starts: with defaults [A, B, C] the list becomes [B,
        // C, Mine].
        settings.Favorites.RemoveAt(0);
        settings.Favorites.Add(new ExportFavorite("Mine", ImageExportFormat.Png, 100, 50, ChartSizeUnit.Pixel));
        // An unforced second load must leave [B, C, Mine] alone, neither restoring A nor adding B
        // or C again.
        loader.LoadDefaults(false);

        Assert.NotEmpty(defaults);
        Assert.Equal(defaults.Skip(1).Append(settings.Favorites.Last()), settings.Favorites);

        // A forced load brings the removed default back. The count check rules out duplicates: [B,
        // C, Mine] must become four items including A, not six.
        loader.LoadDefaults(true);

        Assert.Equal(defaults.Count + 1, settings.Favorites.Count);
        Assert.Contains(defaults[0], settings.Favorites);
    }

    /// <summary>
    /// The bootstrappers register the server settings (recent searches, the documents shared by the
    /// user's programs) before the program registers its web connector (the facade that asks the
    /// server how the user signs in): those settings still go through that connector.
    /// </summary>
    [Fact]
    public async Task ServerSettingsGoThroughTheConnectorThatTheProgramRegisters()
    {
        // The container is assembled by hand, with in-memory user and machine registries, so no
        // real registry or server is touched.
        var container = new UnityContainer();
        container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
        container.RegisterInstance<ILogger>(NullLogger.Instance);
        container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.UserRegistryName, new MemoryRegistry(SettingsUtilities.UserRegistryName));
        container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.MachineRegistryName, new MemoryRegistry(SettingsUtilities.MachineRegistryName));
        container.RegisterType<ZallaRen.Common.IClock, Clock>();
        container.RegisterInstance<ZallaRen.Common.IErrorSink>(new ZallaRen.AnalyticsProperties.Services.ErrorSink());
        container.RegisterInstance<IForeground>(NoForeground.Instance);
        container.RegisterSingleton<IFrameworkConfigurator, DefaultFrameworkConfigurator>();
        DefaultFrameworkRegistration.Register(container);
        var settings = container.Resolve<ISettingsRepository>();
        DefaultFrameworkRegistration.RegisterSettings(settings, container.Resolve<IFrameworkConfigurator>());
        // The server setting is registered here, before any IWebConnector exists in the container.
        settings.RegisterServerSetting<IRecentSearchPhraseSettings, RecentSearchPhraseSettings>("/private/filestore/mrusearch.config");

        // The connector is registered only after the setting, so the setting must obtain the
        // connector when it loads, not when it is registered.
        OAuthConnectorConfiguration.RegisterFacadeWebConnector(container);
        var signIn = new SignInQuestion();
        container.RegisterInstance<IAccountInformationHandler>(signIn);

        Assert.IsType<FacadeWebConnector>(container.Resolve<IWebConnector>());
        // The load is expected to fail because SignInQuestion throws. Record.ExceptionAsync
        // swallows that failure so the test can check the handler was reached.
        await Record.ExceptionAsync(() => settings.Load<IRecentSearchPhraseSettings>());
        Assert.True(signIn.Asked);
    }

    /// <summary>
    /// The start (CompositeBootstrapper's RunCore, which needs WPF) loads the server addresses that
    /// the bootstrapper registers under "ServerUrls"; their readers then get the stored address.
    /// </summary>
    [Fact]
    public void TheStartReadsTheServerAddressesStoredUnderServerUrls()
    {
        var user = new MemoryRegistry(SettingsUtilities.UserRegistryName);
        // The address is stored under the same key name that the registration below reads from.
        user.Keys["ServerUrls"] = new() { ["HomepageUrl"] = "http://127.0.0.1:5080/home/" };
        var container = Belnetor.Tests.Communication.CommunicationRegistrationTests.CreateContainer(user);
        container.RegisterRegistrySettings<ServerUrlConfiguration>(new ContainerControlledLifetimeManager(), true, "ServerUrls");
        // The factory forwards the interface to the container-controlled singleton, so Load and
        // the later HomepageUrl read act on one instance.
        container.RegisterFactory<IServerUrlConfiguration>(c => c.Resolve<ServerUrlConfiguration>());

        // Wait blocks until the load from the in-memory registry has finished, so the assertion
        // sees the stored value.
        container.Resolve<IServerUrlConfiguration>().Load().Wait();

        Assert.Equal("http://127.0.0.1:5080/home/", container.Resolve<IServerUrlConfiguration>().HomepageUrl);
    }

    /// <summary>
    /// Records that sign-in was asked and then throws, standing in for a server that cannot answer.
    /// </summary>
    private sealed class SignInQuestion : IAccountInformationHandler
    {
        public bool Asked { get; private set; }

        public Task<(AccountLoginStatus Info, string Description)> GetAccountLoginStatus(string userName, CancellationToken cancellationToken)
        {
            Asked = true;
            throw new InvalidOperationException("No server in this test.");
        }

        /// <summary>
        /// The overload without a user name delegates with null, so either entry point sets Asked.
        /// </summary>
        public Task<(AccountLoginStatus Info, string Description)> GetAccountLoginStatus(CancellationToken cancellationToken) => GetAccountLoginStatus(null, cancellationToken);

        public Task<ExternalAuthenticatorInfo> GetAccountProviderDescription(string userName, CancellationToken cancellationToken) => throw new NotSupportedException();
    }
}
