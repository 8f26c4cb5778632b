using Unity;
using Unity.Lifetime;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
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

    [Fact]
    public async Task The_registered_connector_reaches_the_server_that_the_saved_settings_name()
    {
        var user = new MemoryRegistry(SettingsUtilities.UserRegistryName);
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
        var settings = container.Resolve<ISettingsRepository>();
        DefaultFrameworkRegistration.RegisterSettings(settings, container.Resolve<IFrameworkConfigurator>());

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
}
