/*
 * Publishes a file that the test writes to the server's file store, then follows the publication
 * through listing, details and deletion. The storage repository and the publish communicator share
 * one connector. The Document record supplies fixed publishing settings, and the listing is
 * expected to hand each of them back. Result() unwraps every response, whose ErrorMessage is null
 * on success.
 */
using System.Text;
using Xunit;
using ZallaRen.Common.Enums;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;
using ZallaRen.PublishDocument;

namespace Belnetor.Tests.Communication;

/// <summary>
/// Web publishing as the publish web activity does it: a document of the user's files published,
/// listed with its description and addresses, its details read, and deleted; a document that is not
/// on the server is refused.
/// </summary>
public sealed class PublishDocumentTests : IClassFixture<DataServerFixture>
{
    private readonly StorageRepository m_storage;
    private readonly PublishDocumentCommunicator m_communicator;

    public PublishDocumentTests(DataServerFixture server)
    {
        var connector = DataServerFixture.CreateConnector(server.Configuration());
        m_storage = new StorageRepository(new RemoteStorageProvider(connector, new ProviderConfigurationSource(DataServerFixture.CreateFileLoader(connector))));
        m_communicator = new PublishDocumentCommunicator(connector, new PublishDocumentFormatter());
    }

    /// <summary>
    /// Only SourcePath and Title vary between documents. FileName is taken from SourcePath, so the
    /// written file is listed as gdp chart.mbnd.
    /// </summary>
    private sealed record Document(string SourcePath, string Title) : IPublishableDocument
    {
        public string PublishId => null;
        public string AnalysisId => "3f2a";
        public string Comment => "Quarterly";
        public PublishDocumentType Type => PublishDocumentType.Dynamic;
        public PublishDocumentImageFormat ImageFormat => PublishDocumentImageFormat.Svg;
        public string FileName => Path.GetFileName(SourcePath);
        public bool IsFixedSize => false;
        public byte[] Image => null;
        public byte[] SvgImage => null;
        public Uri PublishingUri => null;
        public double DisplayWidth => 160;
        public double DisplayHeight => 90;
        public ChartSizeUnit Unit => ChartSizeUnit.Millimeter;
        public bool UseAnimation => true;
        public bool UseHoverPopup => false;
    }

    [Fact]
    public async Task PublishedDocumentIsListedDescribedAndDeleted()
    {
        var root = (await m_storage.ListDirectories(StorageGroup.File, CachePreference.DownloadIfExpired)).Single();
        var path = root.Path.Combine("gdp chart.mbnd");
        var content = Encoding.UTF8.GetBytes("<document />");
        await m_storage.WriteFile(path, content, content.Length, null, true, CancellationToken.None);

        // The written file's server path links the publication to it, and the details read later
        // must report that same path.
        var published = (await m_communicator.Publish(new Document(path.ServerPath, "GDP"))).Result();

        Assert.Null(published.ErrorMessage);
        // Single expects this publication to be the only one on the server, and the test deletes
        // it again at the end.
        var listed = (await m_communicator.ListPublished(CachePreference.DownloadIfExpired)).Result().Single();
        Assert.Equal((published.PublishId, "GDP", "Quarterly", "gdp chart.mbnd", PublishDocumentType.Dynamic, PublishDocumentImageFormat.Svg),
            (listed.PublishId, listed.Title, listed.Comment, listed.FileName, listed.Type, listed.ImageFormat));
        Assert.Equal((160d, 90d, ChartSizeUnit.Millimeter, true, false), (listed.DisplayWidth, listed.DisplayHeight, listed.Unit, listed.UseAnimation, listed.UseHoverPopup));
        // The document gives no PublishingUri, so the address checked here is one the server
        // assigned.
        Assert.NotNull(listed.PublishingUri);
        var details = (await m_communicator.GetPublishedDocumentDetails(published.PublishId)).Result();
        Assert.Equal(path.ServerPath, details.Path);

        // After deletion the listing is empty, and a request for the details returns an
        // ErrorMessage instead of throwing.
        Assert.Null((await m_communicator.Delete([published.PublishId])).Result().ErrorMessage);
        Assert.Empty((await m_communicator.ListPublished(CachePreference.DownloadIfExpired)).Result());
        Assert.NotNull((await m_communicator.GetPublishedDocumentDetails(published.PublishId)).Result().ErrorMessage);
    }

    [Fact]
    public async Task DocumentNotOnTheServerIsRefused()
    {
        // No file was written at this path, so the server refuses the publication and its message
        // names the file.
        var response = (await m_communicator.Publish(new Document("/private/filestore/none.mbnd", "None"))).Result();

        Assert.Contains("none.mbnd", response.ErrorMessage);
    }
}
