using System.Collections.ObjectModel;
using System.Text.Json;
using System.Xml.Linq;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.PublishedAssetDtoService;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage;
using AssetDocument = ZallaRen.AnalyticsProperties.PublishedAssets.AssetDocument;
using AssetInteractivity = ZallaRen.Analytics.PublishedAssetDtoService.AssetInteractivity;
using AssetLayout = ZallaRen.Analytics.PublishedAssetDtoService.AssetLayout;
using AssetPage = ZallaRen.Analytics.PublishedAssetDtoService.AssetPage;
using AssetPageLayout = ZallaRen.Analytics.PublishedAssetDtoService.AssetPageLayout;
using ChartResource = ZallaRen.Analytics.PublishedAssetDtoService.ChartResource;
using PublishedAsset = ZallaRen.Analytics.PublishedAssetDtoService.PublishedAsset;
using Program = Belnetor.Tests.Analytics.DocumentCalculationTests.Program;

namespace Belnetor.Tests.Published;

/// <summary>
/// A chart uploaded to Amplify (behind the FeaturePublishAsset role and the signed licence
/// agreement), opened from its link as a snapshot as the analytics activity does, and refreshed as
/// the asset refresh controller does, against the data server stand-in through the program's
/// storage repository and connector. PublishedAssetDtoService and the chart resource factory write
/// their JSON with options that hold WPF types (colours, fonts), which can't be loaded here: the
/// parts that PublishedAssetDtoService.Save hands to IStorageRepository.WriteFile are made as it
/// makes them (the asset through the checked-in PublishedAssetDtoSerializationContext, the chart's
/// document and thumbnail resources as GetResourcesFromStrippedModel makes them), and the answers
/// are read as its readers read them.
/// </summary>
public sealed class PublishedAssetLinkTests : IClassFixture<DataServerFixture>, IDisposable
{
    private static readonly byte[] Thumbnail = [0x89, 0x50, 0x4e, 0x47, 1];

    /// <summary>
    /// ChartResourceFactoryBase.PublishedAssetXmlNamespace, whose type makes its JSON options (WPF)
    /// when first touched.
    /// </summary>
    private static readonly XNamespace Embedded = "http://schemas.example/2025/publishedasset";

    private readonly Program m_program;

    public PublishedAssetLinkTests(DataServerFixture server)
    {
        m_program = new Program(server.Url);
        m_program.Run();
    }

    public void Dispose() => m_program.Dispose();

    private T Resolve<T>() => m_program.Container!.Resolve<T>();

    private static string ToResource<T>(T value) => Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(value));

    /// <summary>
    /// A time chart of GDP over a series list, as the user made it.
    /// </summary>
    private ManuscriptDataModel Document()
    {
        var (model, list) = m_program.Document("usgdp", "degdp");
        var chart = DataModel.CreateNewAnalysis("TimeChart");
        model.AddAnalysisAfter(list.Id, [chart]);
        model.PresentationAnalysisId = chart.Id;
        return model;
    }

    /// <summary>
    /// The chart's document and thumbnail resources by their ids, as GetResourcesFromStrippedModel
    /// makes them.
    /// </summary>
    private static Dictionary<string, string> Resources(ManuscriptDataModel model, string chartId, byte[] thumbnail) => new()
    {
        [chartId.DocumentResource()] = ToResource(new AssetDocument(new XDocument(new XElement(Embedded + "EmbeddedDocument",
            new XElement(Embedded + "Document", model.SaveToXmlElement()))).ToString())),
        [chartId.ThumbnailResource()] = ToResource(thumbnail),
    };

    /// <summary>
    /// As ChartResourceFactory.Store saves the chart through PublishedAssetDtoService.Save: under a
    /// new chart id, the asset of one page holding the chart, with the chart's resources and their
    /// ids as the resource references, the thumbnail in the metadata.
    /// </summary>
    private async Task<(Mri Path, string ChartId)> Upload(ManuscriptDataModel model, string fileName)
    {
        var root = (await Resolve<IStorageRepository>().ListDirectories(StorageGroup.File, CachePreference.DownloadIfExpired)).Single();
        var path = root.Path.Combine(fileName);
        var chartId = Guid.NewGuid().ToString();
        var page = new AssetPage(chartId, "GDP", null, AssetPageLayout.OneChart, new Collection<ChartResource> { new(chartId, "GDP", null, null, null, ["usgdp", "degdp"], null, null) });
        var resources = Resources(model, chartId, Thumbnail);
        await Save(path, new PublishedAsset(new AssetLayout(new Collection<AssetPage> { page }), new AssetInteractivity()), resources, [.. resources.Keys],
            new FileMetadata { Thumbnail = Thumbnail });
        return (path, chartId);
    }

    /// <summary>
    /// The parts as PublishedAssetDtoService.Save hands them to the storage.
    /// </summary>
    private Task Save(Mri path, PublishedAsset asset, Dictionary<string, string> resources, List<string> resourceReferences, FileMetadata metadata)
    {
        var content = JsonSerializer.SerializeToUtf8Bytes(asset, PublishedAssetDtoSerializationContext.Default.PublishedAsset);
        return Resolve<IStorageRepository>().WriteFile(path, [content, content.Length, ToResource(resources), string.Join(",", resourceReferences)], metadata, true);
    }

    /// <summary>
    /// The resources asked for by the request that Activity.CreateDocumentFromChartResource and
    /// PublishedAssetDtoService send, read as they read them: none when the answer is empty.
    /// </summary>
    private async Task<Dictionary<string, string>> AssetResources(Mri link, params string[] resourceIds)
    {
        var answer = await Resolve<IWebConnector>().DownloadJsonAsync<JsonDocument[]>($"ClientsFile?a=get_asset_resources&id={link.Id}&resource_ids={string.Join(",", resourceIds)}");
        return answer.Length == 0 ? [] : JsonSerializer.Deserialize<Dictionary<string, string>>(answer[0])!;
    }

    /// <summary>
    /// As Activity.CreateDocumentFromChartResource and AssetRefreshController read a chart's
    /// document resource: the document of its embedded data.
    /// </summary>
    private async Task<ManuscriptDataModel> Open(string documentResource)
    {
        var xml = XDocument.Load(new StringReader(PublishedAssetDtoService.ReadResource<AssetDocument>(documentResource).EmbeddedDataXml));
        var data = Resolve<ManuscriptDataModel.ManuscriptLoadData>();
        data.LoadFromXml(xml.Root!.Element(Embedded + "Document"));
        await data.Validate();
        var model = Resolve<ManuscriptDataModel>();
        model.LoadFromData(data);
        return model;
    }

    private static IEnumerable<string> Series(ManuscriptDataModel model) =>
        model.GetAnalysisProperties(model.AnalysisTreeRoot!.AnalysisId).Channels.Select(c => c.GetProperty<string>("SeriesExpression", model.Converter));

    [Fact]
    public async Task A_chart_uploaded_behind_the_role_opens_from_its_link_as_a_snapshot_of_its_series()
    {
        await Resolve<AccountVerifier>().VerifyAsync();
        var roles = Resolve<IAccountRoleSource>();
        // What the upload command asks (Activity.CanExecuteUploadChartsToAmplify): the demo user's
        // roles do not grant it.
        Assert.False(roles.HasAccess("FeaturePublishAsset"));
        roles.SetAccountAccess("Publisher", new HashSet<string> { "FeaturePublishAsset" });
        Assert.True(roles.HasAccess("FeaturePublishAsset"));
        Assert.True(await Resolve<AmplifyAccess>().CheckEula());
        var model = Document();

        var (path, chartId) = await Upload(model, Guid.NewGuid() + ".mbndc");
        var link = new Mri($"quanovel://asset/{await Resolve<IStorageRepository>().GetId(path)}.mbndc?chart={chartId}&charttitle=GDP");

        var resources = await AssetResources(link, link.ChartId.ToString().DocumentResource());
        var snapshot = await Open(resources[link.ChartId.ToString().DocumentResource()]);
        Assert.Equal(["usgdp", "degdp"], Series(snapshot));
        Assert.Equal(model.PresentationAnalysisId, snapshot.PresentationAnalysisId);
        Assert.Equal(path, await Resolve<IStorageRepository>().GetPath(link.Id));
        Assert.Equal(Thumbnail, (await Resolve<IStorageRepository>().LoadMetadata([path], CachePreference.AvoidCache).Single()).Thumbnail);
    }

    [Fact]
    public async Task A_refreshed_chart_is_saved_with_its_new_resources_into_the_asset_of_the_same_link()
    {
        Resolve<IAccountRoleSource>().SetAccountAccess("Publisher", new HashSet<string> { "FeaturePublishAsset" });
        var storage = Resolve<IStorageRepository>();
        var (path, chartId) = await Upload(Document(), "gdp.mbnda");
        var link = new Mri($"quanovel://asset/{await storage.GetId(path)}.mbnda?chart={chartId}&action=refresh");

        // As AssetRefreshController.RefreshChartInPublishedAsset, through the requests of
        // PublishedAssetDtoService: GetThumbnailForResource, GetAssetWithResources (the asset and
        // its references, the metadata from the storage), GetAssetResources, then Save.
        Assert.Equal(Thumbnail, PublishedAssetDtoService.ReadResource<byte[]>((await AssetResources(link, chartId.ThumbnailResource()))[chartId.ThumbnailResource()]));
        var answer = await Resolve<IWebConnector>().DownloadJsonAsync<JsonDocument[]>($"ClientsFile?a=get&id={link.Id}&get_resource_references=1");
        var asset = answer[0].Deserialize(PublishedAssetDtoSerializationContext.Default.PublishedAsset)!;
        var references = answer[1].Deserialize(PublishedAssetDtoSerializationContext.Default.ResourceReferencesDto)!.References;
        var metadata = await storage.LoadMetadata([link.WithoutQuery()], CachePreference.DownloadIfOlder).Single();
        var documentId = references.Single(r => r.IsDocumentResource() && r.WithoutSuffix() == chartId);
        var document = await Open((await AssetResources(link, documentId)).Single().Value);
        var newChartId = Guid.NewGuid().ToString();
        byte[] newThumbnail = [0x89, 0x50, 0x4e, 0x47, 2];
        var resources = Resources(document, newChartId, newThumbnail);
        asset.Layout.Pages.SelectMany(p => p.Charts).Single(c => c.Id == chartId).Id = newChartId;
        await Save(await storage.GetPath(link.Id), asset, resources, [.. references.Where(r => r.WithoutSuffix() != chartId), .. resources.Keys], metadata with { Thumbnail = newThumbnail });

        Assert.Equal(link.Id, await storage.GetId(await storage.GetPath(link.Id)));
        answer = await Resolve<IWebConnector>().DownloadJsonAsync<JsonDocument[]>($"ClientsFile?a=get&id={link.Id}&get_resource_references=1");
        Assert.Equal(newChartId, answer[0].Deserialize(PublishedAssetDtoSerializationContext.Default.PublishedAsset)!.Layout.Pages.Single().Charts.Single().Id);
        Assert.Equal(resources.Keys.Order(), answer[1].Deserialize(PublishedAssetDtoSerializationContext.Default.ResourceReferencesDto)!.References.Order());
        Assert.Equal(newThumbnail, (await storage.LoadMetadata([link.WithoutQuery()], CachePreference.AvoidCache).Single()).Thumbnail);
        Assert.Equal(["usgdp", "degdp"], Series(await Open((await AssetResources(link, newChartId.DocumentResource())).Single().Value)));
        // The old chart's resources went with its references: its thumbnail is answered by none.
        Assert.Empty(await AssetResources(link, chartId.ThumbnailResource()));
    }

    [Fact]
    public async Task The_metadata_saved_with_a_file_comes_back_by_its_id_and_an_unknown_id_is_not_found()
    {
        var storage = Resolve<IStorageRepository>();
        var root = (await storage.ListDirectories(StorageGroup.File, CachePreference.DownloadIfExpired)).Single();
        var path = root.Path.Combine("gdp.mbnd");
        var content = "<document />"u8.ToArray();

        await storage.WriteFile(path, content, content.Length, new FileMetadata(Keywords: ["Growth", "GDP, real"]) { Title = "GDP", Comment = "Quarterly", Thumbnail = Thumbnail }, true);

        var id = await storage.GetId(path);
        var metadata = await storage.LoadMetadata([Mri.AssetId(id)], CachePreference.AvoidCache).Single();
        Assert.Equal(("GDP", "Quarterly"), (metadata.Title, metadata.Comment));
        Assert.Equal(["Growth", "GDP, real"], metadata.Keywords);
        Assert.Equal(Thumbnail, metadata.Thumbnail);
        Assert.Equal(path, await storage.GetPath(id));
        // As AssetRefreshController.GetSomeMetadata reads a chart resource's title and thumbnail.
        using var response = await Resolve<IWebConnector>().DownloadXmlAsync($"ClientsFile?a=get_metadata&ids={id}");
        var entry = XDocument.Load(response.ResponseStream()).Element("result")!.Element("entry")!;
        Assert.Equal("GDP", entry.Element("title")!.Value);
        Assert.Equal(Thumbnail, Convert.FromBase64String(entry.Element("thumbnail")!.Value));
        await Assert.ThrowsAsync<FileNotFoundException>(() => storage.GetPath("nosuchid"));
    }
}
