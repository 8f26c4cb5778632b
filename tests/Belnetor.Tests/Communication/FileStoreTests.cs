using System.Text;
using Xunit;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;

namespace Belnetor.Tests.Communication;

/// <summary>
/// The storage repository over the server's file store, as the framework registers it: a file
/// written, listed back in its directory and read.
/// </summary>
public sealed class FileStoreTests : IClassFixture<DataServerFixture>
{
    private readonly StorageRepository m_storage;

    public FileStoreTests(DataServerFixture server)
    {
        var connector = DataServerFixture.CreateConnector(server.Configuration());
        m_storage = new StorageRepository(new RemoteStorageProvider(connector, new ProviderConfigurationSource(DataServerFixture.CreateFileLoader(connector))));
    }

    [Fact]
    public async Task FileWrittenIsListedInItsDirectoryAndReadBack()
    {
        var root = (await m_storage.ListDirectories(StorageGroup.File, CachePreference.DownloadIfExpired)).Single();
        var path = root.Path.Combine("Reports/gdp note.txt");
        var content = Encoding.UTF8.GetBytes("GDP grew.");

        await m_storage.WriteFile(path, content, content.Length, null, true, CancellationToken.None);

        Assert.Equal(new[] { "Reports" }, (await m_storage.ListDirectories(root.Path, CachePreference.AvoidCache)).Select(d => d.Description));
        var file = (await m_storage.ListFiles(root.Path.Combine("Reports/"), true, CachePreference.AvoidCache, CancellationToken.None)).Single();
        Assert.Equal((path, "gdp note"), (file.Path, file.Title));
        Assert.Equal("My files/Reports/gdp note.txt", await m_storage.FormatPath(path));
        using var read = await m_storage.ReadFile(path, CachePreference.AvoidCache, CancellationToken.None);
        Assert.Equal("GDP grew.", new StreamReader(read.Data).ReadToEnd());
    }
}
