/*
 * Writes and reads favourites through RemoteFavoriteSettingsRepository against the data server
 * fixture. Each settings directory pairs with its settings, and PerformRepositoryAction lets a
 * callback edit them, keeping the edit only when the callback returns true. A second repository
 * then reads the settings back.
 */
using Belnetor.Tests.Communication;
using Xunit;
using ZallaRen.Collections;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;
using ZallaRen.WpfClient.Modules.EntityFavorites;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// A favourite that the user adds in the settings folder on the server is there for the
/// favourites panel the next time the favourites are read; an action that declines changes
/// nothing.
/// </summary>
public sealed class FavoriteSettingsRepositoryTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public FavoriteSettingsRepositoryTests(DataServerFixture server)
    {
        m_server = server;
    }

    /// <summary>
    /// Builds a fresh connector and repository chain on each call, so the final read goes through a
    /// repository that took no part in the writes.
    /// </summary>
    private RemoteFavoriteSettingsRepository CreateRepository()
    {
        var connector = DataServerFixture.CreateConnector(m_server.Configuration());
        return new RemoteFavoriteSettingsRepository(new StorageRepository(new RemoteStorageProvider(connector, new ProviderConfigurationSource(DataServerFixture.CreateFileLoader(connector)))));
    }

    [Fact]
    public async Task AFavoriteSavedByAnActionIsLoadedAgainAndADeclinedActionSavesNothing()
    {
        var repository = CreateRepository();
        // Single requires exactly one settings directory. First of the pair is the directory and
        // Second its settings.
        var directory = (await repository.LoadSettings()).Single().First;

        await repository.PerformRepositoryAction(directory, setting =>
        {
            setting.Second.Folders["f1"] = new EntityFavoriteFolder("f1", "Rates", null);
            // Favourites are nested maps, first by entity type and then by name. AddOrReplace
            // swaps in the series map with usgdp in folder f1.
            setting.Second.Favorites = setting.Second.Favorites.AddOrReplace("series", ImmutableMap<string, EntityFavorite>.Empty.Add("usgdp", new EntityFavorite("usgdp", "f1")));
            return true;
        });
        // Returning false declines the action, so clearing the folders is not stored and f1 is
        // still there when read back.
        await repository.PerformRepositoryAction(directory, setting =>
        {
            setting.Second.Folders.Clear();
            return false;
        });

        var loaded = (await CreateRepository().LoadSettings()).Single().Second;
        Assert.Equal(new EntityFavorite("usgdp", "f1"), loaded.Favorites.Lookup("series").Lookup("usgdp"));
        Assert.Equal("Rates", loaded.Folders["f1"].Name);
    }
}
