using Belnetor.MainApp.Modules.MyListsActivity;
using Belnetor.Tests.Communication;
using Unity;
using Unity.Lifetime;
using Xunit;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// The region keys that My lists offers for a new list: the server's curated keys before the
/// user's recent ones (kept in the user's registry key), as the lists activity registers them.
/// </summary>
public sealed class CuratedRegionKeysTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public CuratedRegionKeysTests(DataServerFixture server) => m_server = server;

    [Fact]
    public async Task The_curated_region_keys_of_the_server_are_offered_and_then_a_key_that_the_user_added()
    {
        var user = CommunicationRegistrationTests.User(m_server.Url);
        var container = CommunicationRegistrationTests.CreateContainer(user);
        var registryKey = RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"MyLists\RegionKeys");
        container.RegisterRegistrySettings<MruRegionKeys>(new ContainerControlledLifetimeManager(), true, registryKey);
        var keys = container.Resolve<MruRegionKeys>();

        await keys.Load();
        Assert.Equal(["US", "DE", "FR", "JP", "GB", "CA", "IT", "SE"], keys.Keys);

        keys.Add("NO");
        Assert.Equal(["US", "DE", "FR", "JP", "GB", "CA", "IT", "SE", "NO"], keys.Keys);
        Assert.Equal(["NO"], (string[])user.Keys[registryKey]["InternalKeys"]);
    }
}
