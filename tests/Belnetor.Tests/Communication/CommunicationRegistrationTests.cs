using Unity;
using Unity.Lifetime;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.RecentSearches;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using Xunit;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.Communication;

/// <summary>
/// The communication layer as the programs' bootstrappers register it (DefaultFrameworkRegistration),
/// its settings in the registry.
/// </summary>
public sealed class CommunicationRegistrationTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public CommunicationRegistrationTests(DataServerFixture server) => m_server = server;

    /// <summary>
    /// The container as the bootstrappers fill it, over a registry in memory.
    /// </summary>
    internal static IUnityContainer CreateContainer(MemoryRegistry user)
    {
        var container = new UnityContainer();
        container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
        container.RegisterInstance<ZallaRen.Common.Logging.ILogger>(ZallaRen.Common.Logging.NullLogger.Instance);
        container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.UserRegistryName, user);
        container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.MachineRegistryName, new MemoryRegistry(SettingsUtilities.MachineRegistryName));
        container.RegisterType<ZallaRen.Common.IClock, Clock>();
        container.RegisterInstance<ZallaRen.Common.IErrorSink>(new ZallaRen.AnalyticsProperties.Services.ErrorSink());
        container.RegisterInstance<IForeground>(NoForeground.Instance);
        container.RegisterSingleton<IFrameworkConfigurator, DefaultFrameworkConfigurator>();
        DefaultFrameworkRegistration.Register(container);
        DefaultFrameworkRegistration.RegisterSettings(container.Resolve<ISettingsRepository>(), container.Resolve<IFrameworkConfigurator>());
        return container;
    }

    private IUnityContainer SignedInClient()
    {
        var user = new MemoryRegistry(SettingsUtilities.UserRegistryName);
        user.Keys[@"Communication\Connector"] = new() { ["UserName"] = "demo", ["Password"] = "demo", ["DefaultServer"] = m_server.Url };
        var container = CreateContainer(user);
        container.RegisterSingleton<IRecentSearchPhraseSettingsManager, RecentSearchPhraseSettingsManager>();
        container.Resolve<ISettingsRepository>().RegisterServerSetting<IRecentSearchPhraseSettings, RecentSearchPhraseSettings>("/private/filestore/mrusearch.config");
        return container;
    }

    [Fact]
    public async Task The_registered_connector_reaches_the_server_that_the_saved_settings_name()
    {
        var user = new MemoryRegistry(SettingsUtilities.UserRegistryName);
        var container = CreateContainer(user);
        var settings = container.Resolve<ISettingsRepository>();

        // As the client bootstrapper stores the credentials that the command line gives.
        var configuration = await settings.Load<IEditableConnectorConfiguration>();
        Assert.False(configuration.IsDefaultServerAssigned());
        configuration.UserName = "demo";
        configuration.Password = "demo";
        configuration.DefaultServer = m_server.Url;
        Assert.True(configuration.AreCredentialsDirty);
        await settings.Save(configuration);
        Assert.Equal(m_server.Url, user.Keys[@"Communication\Connector"]["DefaultServer"]);

        var connector = container.Resolve<IWebConnector>();
        Assert.Equal([m_server.Url], connector.Servers);
        await connector.EnsureLoggedIn();
        var results = await Task.WhenAll(container.Resolve<IEntityLoader>().DownloadEntitiesAndDeserializeAsync(
            ["usgdp"], WellKnownEntityTypeNames.TimeSeries, false, CachePreference.AvoidCache, CancellationToken.None));
        Assert.Equal("usgdp", results[0].Result().PrimaryName);
    }

    [Fact]
    public async Task Recent_searches_are_kept_on_the_server_for_each_client_of_the_user()
    {
        var first = SignedInClient().Resolve<IRecentSearchPhraseSettingsManager>();
        var second = SignedInClient().Resolve<IRecentSearchPhraseSettingsManager>();

        await first.AddSearchTerm("gdp");
        await first.AddSearchTerm("cpi");
        await second.AddSearchTerm("gdp ");

        Assert.Equal(["gdp", "cpi"], await first.GetRecentSearches());
    }

    [Fact]
    public async Task The_settings_dialog_checks_the_edited_account_before_it_is_saved()
    {
        var container = CreateContainer(new MemoryRegistry(SettingsUtilities.UserRegistryName));
        var edited = await container.Resolve<ISettingsRepository>().Load<IEditableConnectorConfiguration>();
        edited.UserName = "demo";
        edited.Password = "wrong";
        edited.DefaultServer = m_server.Url;
        var context = new ZallaRen.WpfClient.SavableContext(edited);
        var verifier = container.Resolve<AccountVerifier>();

        await verifier.VerifyAsync(context, CancellationToken.None);
        Assert.NotNull(context.ServerValidationException);

        edited.Password = "demo";
        await verifier.VerifyAsync(context, CancellationToken.None);
        Assert.Null(context.ServerValidationException);
    }

    [Fact]
    public async Task Signing_in_hands_the_access_of_the_accounts_roles_to_the_role_source()
    {
        var container = SignedInClient();
        var roles = container.Resolve<ZallaRen.AccountSettings.IAccountRoleSource>();
        Assert.False(roles.HasAccess("FeatureRevisions"));

        await container.Resolve<AccountVerifier>().VerifyAsync();

        Assert.Equal("Analyst", roles.GetProfileTitle());
        Assert.True(roles.HasAccess("FeatureRevisions"));
        Assert.False(roles.HasAccess("FeatureInternalTools"));
    }

    [Fact]
    public async Task The_subscription_dialogs_list_is_kept_with_the_users_settings_on_the_server()
    {
        const string file = "/private/filestore/eventsubscriptions.config";
        var first = SignedInClient().Resolve<ISettingsRepository>();
        first.RegisterServerSetting<ZallaRen.WpfClient.Modules.EventSubscriptions.EventSubscriptionSettings, ZallaRen.WpfClient.Modules.EventSubscriptions.EventSubscriptionSettings>(file);
        var saved = await first.Load<ZallaRen.WpfClient.Modules.EventSubscriptions.EventSubscriptionSettings>();
        saved.Subscriptions = [new(new Mri("quanovel://remoteprivatefilestore/private/filestore/gdp.qdoc", false), false, true, false, ["Updated"])];
        await first.Save(saved);

        var second = SignedInClient().Resolve<ISettingsRepository>();
        second.RegisterServerSetting<ZallaRen.WpfClient.Modules.EventSubscriptions.EventSubscriptionSettings, ZallaRen.WpfClient.Modules.EventSubscriptions.EventSubscriptionSettings>(file);
        var subscription = Assert.Single((await second.Load<ZallaRen.WpfClient.Modules.EventSubscriptions.EventSubscriptionSettings>()).Subscriptions);

        Assert.Equal("quanovel://remoteprivatefilestore/private/filestore/gdp.qdoc", subscription.Path.ToString());
        Assert.Equal((false, true, false), (subscription.IncludeChildren, subscription.ShowToast, subscription.ShowOnStartPage));
        Assert.Equal(["Updated"], subscription.EventTypes);
    }

    [Fact]
    public async Task The_entity_dictionary_comes_from_the_servers_file()
    {
        var source = SignedInClient().Resolve<IEntityDefinitionCollectionSource>();

        var definitions = await source.EntityDefinitionCollectionAsync;

        Assert.Equal(["Region", "Concept", "Unit"], definitions["TimeSeries"].TitleAttributes);
        Assert.Contains("Items", definitions["List"].HiddenAttributes);
        Assert.Contains("Company", Assert.Throws<KeyNotFoundException>(() => definitions["Company"]).Message);
    }

    [Fact]
    public async Task Requests_outside_the_connector_take_the_proxy_of_the_connector_settings()
    {
        var container = CreateContainer(new MemoryRegistry(SettingsUtilities.UserRegistryName));
        var settings = container.Resolve<ISettingsRepository>();
        var configuration = await settings.Load<IEditableConnectorConfiguration>();
        configuration.ProxyUsage = ProxyUsage.Specified;
        configuration.ProxyServerAddress = "http://127.0.0.1:3128";
        await settings.Save(configuration);

        var selector = container.Resolve<IWebConnectorProxySelector>();
        Assert.Equal(new Uri("http://127.0.0.1:3128/"), selector.WebProxy.GetProxy(new Uri("http://example.test/")));

        configuration.ProxyUsage = ProxyUsage.Bypass;
        await settings.Save(configuration);
        selector.ReInitializeProxy();
        Assert.Null(selector.WebProxy);
    }
}
