/*
 * Runs the storage repository against the fixture's server. Each test finds the single root
 * directory of the File group, writes a file under it, and reads the server's state back through
 * listing, path formatting, reading or metadata loading. Reads after a write pass
 * CachePreference.AvoidCache, so the test checks what the server holds rather than a listing
 * cached before the write.
 */
using System.Text;
using Xunit;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;

namespace Belnetor.Tests.Communication;

/// <summary>
/// The storage repository over the server's file store, as the framework registers it: a file
/// written, listed back in its directory and read; a document's metadata through the recycle bin.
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
        // Writing to a path inside a subdirectory is expected to create that directory: the next
        // root listing shows exactly one directory, Reports, described by its name.
        var path = root.Path.Combine("Reports/gdp note.txt");
        var content = Encoding.UTF8.GetBytes("GDP grew.");

        await m_storage.WriteFile(path, content, content.Length, null, true, CancellationToken.None);

        Assert.Equal(new[] { "Reports" }, (await m_storage.ListDirectories(root.Path, CachePreference.AvoidCache)).Select(d => d.Description));
        // Reports must hold exactly this file, and its title is the file name without the .txt
        // extension, with the space kept.
        var file = (await m_storage.ListFiles(root.Path.Combine("Reports/"), true, CachePreference.AvoidCache, CancellationToken.None)).Single();
        Assert.Equal((path, "gdp note"), (file.Path, file.Title));
        // FormatPath shows the root under its display name, My files, followed by the relative
        // path.
        Assert.Equal("My files/Reports/gdp note.txt", await m_storage.FormatPath(path));
        using var read = await m_storage.ReadFile(path, CachePreference.AvoidCache, CancellationToken.None);
        Assert.Equal("GDP grew.", new StreamReader(read.Data).ReadToEnd());
    }

    [Fact]
    public async Task ADocumentSentToTheRecycleBinAndMovedBackKeepsItsTitleAndComment()
    {
        var root = (await m_storage.ListDirectories(StorageGroup.File, CachePreference.DownloadIfExpired)).Single();
        var path = root.Path.Combine("outlook.mbnd");
        var content = Encoding.UTF8.GetBytes("<Document />");
        await m_storage.WriteFile(path, content, content.Length, new FileMetadata(null, null, ["gdp"]) { Title = "GDP outlook", Comment = "Q3", Thumbnail = [1, 2] }, true, CancellationToken.None);
        // Matches by FileName alone, because once the file is in the recycle bin its directory
        // part no longer equals that of path.
        async Task<IFileItem> File(Mri directory, bool skipThumbnails) =>
            (await m_storage.ListFiles(directory, skipThumbnails, CachePreference.AvoidCache, CancellationToken.None)).Single(f => f.Path.FileName == path.FileName);

        // The file is moved through its own listed item. The bin is then found as the root
        // subdirectory flagged IsRecycleBin, and it is listed with thumbnails.
        await (await File(root.Path, true)).MoveToRecycleBin(CancellationToken.None);
        var bin = (await m_storage.ListDirectories(root.Path, CachePreference.AvoidCache)).Single(d => d.IsRecycleBin);
        var binned = await File(bin.Path, false);
        await m_storage.Move(binned.Path, path, false, false, CachePreference.AvoidCache, CancellationToken.None);

        // binned was listed before the move back, so these checks show that the bin listing
        // carried the metadata given to WriteFile.
        Assert.Equal(("GDP outlook", "Q3"), (binned.Title, binned.Metadata.Comment));
        Assert.Equal([1, 2], binned.Metadata.Thumbnail);
        // The listing leaves the thumbnail out when asked to; get_metadata gives it.
        var back = await File(root.Path, true);
        Assert.Equal(("GDP outlook", "Q3", "gdp", null), (back.Title, back.Metadata.Comment, back.Metadata.Keywords.Single(), back.Metadata.Thumbnail));
        // LoadMetadata yields one awaitable per requested path, so Single picks the only one
        // before it is awaited.
        var loaded = await m_storage.LoadMetadata([path], CachePreference.AvoidCache).Single();
        Assert.Equal(("GDP outlook", "Q3"), (loaded.Title, loaded.Comment));
        Assert.Equal([1, 2], loaded.Thumbnail);
    }
}
