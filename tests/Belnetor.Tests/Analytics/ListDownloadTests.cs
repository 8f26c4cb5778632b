/*
 * Tests list downloads by writing an entity-list XML document into the data server fixture's
 * client file store and fetching it back through ListItemDownloadController. The constructor
 * connects the controller to the fixture through one connector and a DataCache. It also gives it a
 * Unity-backed resolver and an application description that reports version 2.4. PutAndDownload
 * uploads and downloads in sequence and bypasses the cache, so each test reads exactly the
 * document it has just written.
 */
using System.Xml.Linq;
using Belnetor.Tests.Communication;
using ZallaRen;
using ZallaRen.Analytics.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.EntityList;
using ZallaRen.Utilities;
using Unity;
using Xunit;

namespace Belnetor.Tests.Analytics;

/// <summary>
/// A saved list file fetched from the data server stand-in as My Lists downloads it.
/// </summary>
public sealed class ListDownloadTests : IClassFixture<DataServerFixture>
{
    /// <summary>
    /// The reported client version 2.4 is what the refusal test's required version 2.5 exceeds.
    /// </summary>
    private sealed class Version24 : IApplicationInformation
    {
        public string ClientApplicationName => "MainApp";
        public string ClientApplicationId => "mapp";
        public Version ClientApplicationVersion => new(2, 4);
        public bool IsDevelopmentBuild => false;
        public bool IsAutoUpdated => false;
        public bool? Is64BitPackage => true;
        public string HelpSubfolder => "mainapp";
        public bool UnpackTranslationsToMetaAttributeCollection => true;
    }

    private readonly IWebConnector m_connector;
    private readonly ListItemDownloadController m_controller;

    public ListDownloadTests(DataServerFixture server)
    {
        // Both the upload and the controller use this connector, so the download reads the file
        // the test has just put on the same server.
        m_connector = DataServerFixture.CreateConnector(server.Configuration());
        // The cache's policy manager goes through the same connector.
        var cache = new DataCache(new CachePolicyManager(m_connector, NullLogger.Instance), new Clock());
        m_controller = new ListItemDownloadController(m_connector, cache, new Clock(), Resolver(),
            new ZallaRen.AnalyticsProperties.Services.ErrorSink(), NullLogger.Instance, NoForeground.Instance, new Version24());
    }

    /// <summary>
    /// The list documents are made by the container, with the converter they read values with.
    /// </summary>
    private static IResolver Resolver()
    {
        var container = new Unity.UnityContainer();
        container.RegisterInstance<ILogger>(NullLogger.Instance);
        container.RegisterType<IConverter, ZallaRen.Common.Converter>();
        return new ZallaRen.Unity.UnityContainerAdapter(container);
    }

    private async Task<DownloadResult<DownloadedListProperties>> PutAndDownload(string name, XElement document)
    {
        // The same path is used for the put request and for the quanovel Mri of the download, so
        // they name the same file.
        string path = "/client/lists/" + name + ".mbndl";
        // The path is URL-escaped into the query string, and the XML document is sent as the POST
        // body.
        await m_connector.CallWithoutResponse("ClientsFile?a=put&path=" + Uri.EscapeDataString(path), XmlRequestData.Post(document));
        // DownloadAsync yields one awaitable result per identity; Single takes the only one.
        // AvoidCache makes the controller read the file the test just wrote instead of an earlier
        // cached copy.
        return await m_controller.DownloadAsync(new[] { new FileDownloadItemIdentity(new Mri("quanovel://server" + path), true, null) },
            CachePreference.AvoidCache, CancellationToken.None).Single();
    }

    [Fact]
    public async Task A_saved_entity_list_comes_as_a_read_only_region_list_in_document_order()
    {
        XNamespace ns = "http://schemas.garderen.eu/2016/entitylist";
        var document = new XElement(ns + "EntityModel", new XAttribute(ns + "Name", "Region"));
        // The entry ("de", null) checks that an entry with no description comes through as null
        // instead of being dropped or filled in.
        new StaticEntityList("Region", [("us", "United States"), ("de", null)]).SaveToXml(document);

        var list = (await PutAndDownload("g2", document)).Result();

        Assert.Equal("Region", list.ListType);
        // The keys come back in the order they were saved, not sorted.
        Assert.Equal(["us", "de"], list.Channels.Select(c => c.Key));
        Assert.Equal(["United States", null], list.Channels.Select(c => c.KeyDescription));
        // Setting KeyType throws, which shows the downloaded list is read-only.
        Assert.Throws<InvalidOperationException>(() => list.KeyType = "Other");
    }

    [Fact]
    public async Task A_list_that_requires_a_newer_client_is_refused()
    {
        XNamespace ns = "http://schemas.garderen.eu/2016/entitylist";
        // The RequiredVersion element sits in DownloadedListProperties' own namespace, inside the
        // entity-list document.
        var document = new XElement(ns + "EntityModel", new XAttribute(ns + "Name", "Region"),
            new XElement(DownloadedListProperties.DocumentXmlNamespace + "RequiredVersion", "2.5"));
        new StaticEntityList("Region", [("us", "United States")]).SaveToXml(document);

        var result = await PutAndDownload("newer", document);

        // This overload of Result reports failure through its return value and hands back the
        // DownloadException instead of throwing.
        Assert.False(result.Result(out DownloadedListProperties _, out DownloadException error));
        // The message names the required version, so a user can see which client version is
        // needed.
        Assert.Contains("2.5", error.Message);
    }
}
