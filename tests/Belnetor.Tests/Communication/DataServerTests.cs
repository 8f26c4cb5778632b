/*
 * Drives the client's communication classes directly against the shared server, without a
 * container. xUnit builds a new class instance for each test, so each test gets a fresh connector
 * and cache, with loaders made over them as it needs. The tests cover series download with
 * metadata and revisions, saving a series back to XML, per-item errors in a batch, cache hits
 * within the server's cache policy, search and query sets, entity comments, stored files and
 * sign-in. Downloads return one result per requested item, so failures are read from each result;
 * only sign-in throws, as WebConnectorException.
 */
using System.Net;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.Utilities;
using Xunit;

namespace Belnetor.Tests.Communication;

/// <summary>
/// The client's communication layer against the data server stand-in: sign-in, entity download,
/// search, cache.
/// </summary>
public sealed class DataServerTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;
    private readonly IWebConnector m_connector;
    private readonly DataCache m_cache;

    public DataServerTests(DataServerFixture server)
    {
        m_server = server;
        m_connector = DataServerFixture.CreateConnector(server.Configuration());
        // The cache policy manager uses the same connector, so the cache policies come from the
        // server.
        m_cache = new DataCache(new CachePolicyManager(m_connector, NullLogger.Instance), new Clock());
    }

    /// <summary>
    /// Each loader works over the test's one connector and cache, so downloads made through two
    /// loaders in one test share cached entries.
    /// </summary>
    private EntityLoader CreateEntityLoader() =>
        new EntityLoader(m_connector, m_cache, new Clock(), new ZallaRen.AnalyticsProperties.Services.ErrorSink(), NullLogger.Instance, null);

    [Fact]
    public async Task A_series_comes_with_its_metadata_observations_and_revisions()
    {
        var results = await Task.WhenAll(CreateEntityLoader().DownloadEntitiesAndDeserializeAsync(
            ["usgdp"], WellKnownEntityTypeNames.TimeSeries, true, CachePreference.AvoidCache, CancellationToken.None));

        // Result with out parameters returns false with the error instead of throwing.
        Assert.True(results[0].Result(out EntityData series, out _));
        Assert.Equal("usgdp", series.PrimaryName);
        Assert.Equal(WellKnownEntityTypeNames.TimeSeries, series.EntityType);
        Assert.Equal("Quarterly", series.MetaAttributes.GetFirstValue<string>("Frequency"));
        var payload = (XElement)series.Payload;
        Assert.Equal(16, payload.Element("observations").Elements("o").Count());
        Assert.Single(payload.Element("revisions").Elements("revision"));
        // The time is compared after ToUniversalTime, so the machine's time zone does not affect
        // the check.
        Assert.Equal(new DateTime(2024, 4, 25, 12, 30, 0, DateTimeKind.Utc), EntityData.GetLastModified(payload)?.ToUniversalTime());
        Assert.Equal(DownloadItemCacheStatus.FromServer, results[0].CacheStatus);
    }

    [Fact]
    public async Task A_downloaded_series_is_saved_with_its_payload_and_its_revisions_only_when_asked()
    {
        var results = await Task.WhenAll(CreateEntityLoader().DownloadEntitiesAndDeserializeAsync(
            ["usgdp"], WellKnownEntityTypeNames.TimeSeries, true, CachePreference.AvoidCache, CancellationToken.None));
        Assert.True(results[0].Result(out EntityData series, out _));

        var withHistories = new XElement("InputEntities");
        // Passing true keeps the revisions element in the saved XML, and passing false leaves it
        // out while keeping all 16 observations.
        series.SaveAllToXmlIncludingPayload(withHistories, true);
        var withoutHistories = new XElement("InputEntities");
        series.SaveAllToXmlIncludingPayload(withoutHistories, false);

        // LoadFromXml reads back the single element that was written, with its name and metadata.
        var saved = EntityData.LoadFromXml(withHistories.Elements().Single());
        Assert.Equal("usgdp", saved.PrimaryName);
        Assert.Equal("Quarterly", saved.MetaAttributes.GetFirstValue<string>("Frequency"));
        Assert.Single(withHistories.Elements().Single().Element("revisions").Elements("revision"));
        Assert.Equal(16, withoutHistories.Elements().Single().Element("observations").Elements("o").Count());
        Assert.Null(withoutHistories.Elements().Single().Element("revisions"));
    }

    [Fact]
    public async Task An_unknown_series_is_an_error_of_its_own_in_the_batch()
    {
        var results = await Task.WhenAll(CreateEntityLoader().DownloadEntitiesAndDeserializeAsync(
            ["decpi", "nosuchseries", "US"], WellKnownEntityTypeNames.TimeSeries, false, CachePreference.AvoidCache, CancellationToken.None));

        Assert.True(results[0].Result(out _, out _));
        Assert.False(results[1].Result(out _, out DownloadException notFound));
        Assert.Equal("Not found", notFound.Message);
        // A region is not a series.
        Assert.False(results[2].Result(out _, out DownloadException wrongType));
        Assert.Contains("Region", wrongType.Message);
    }

    [Fact]
    public async Task A_second_download_within_the_servers_cache_policy_comes_from_the_cache()
    {
        var loader = CreateEntityLoader();
        // A null type name places no restriction on the entity type; the first DownloadIfExpired
        // call finds nothing cached, so it goes to the server.
        var first = await Task.WhenAll(loader.DownloadEntitiesAndDeserializeAsync(["jppop"], null, false, CachePreference.DownloadIfExpired, CancellationToken.None));
        var second = await Task.WhenAll(loader.DownloadEntitiesAndDeserializeAsync(["jppop"], null, false, CachePreference.DownloadIfExpired, CancellationToken.None));
        // AvoidCache goes to the server even though a fresh copy is cached.
        var avoided = await Task.WhenAll(loader.DownloadEntitiesAndDeserializeAsync(["jppop"], null, false, CachePreference.AvoidCache, CancellationToken.None));

        Assert.Equal(DownloadItemCacheStatus.FromServer, first[0].CacheStatus);
        Assert.Equal(DownloadItemCacheStatus.FromCache, second[0].CacheStatus);
        Assert.Equal("Japan, population", second[0].Result().MetaAttributes.GetFirstValue<string>("Description"));
        Assert.Equal(DownloadItemCacheStatus.FromServer, avoided[0].CacheStatus);
    }

    [Fact]
    public void A_search_finds_the_matching_series_and_leaves_out_discontinued_ones()
    {
        var controller = new SearchDownloadController(m_connector, m_cache, new Clock(), null, NullLogger.Instance, null);
        // The first two items differ only in their third argument, and setting it to true adds the
        // discontinued segdp_old to the results.
        var items = new[]
        {
            SearchDownloadController.CreateItem("sweden gdp", null, false, [WellKnownEntityTypeNames.TimeSeries], true),
            SearchDownloadController.CreateItem("sweden gdp", null, true, [WellKnownEntityTypeNames.TimeSeries], true),
            SearchDownloadController.CreateItem("population", SeriesCalendarFrequency.Annual, false, [], true),
            SearchDownloadController.CreateItem("", null, false, [], true),
        };

        var results = controller.Download(items, CachePreference.AvoidCache).ToList();

        Assert.Equal(["segdp"], results[0].Result().Select(e => e.PrimaryName));
        Assert.Equal(["segdp", "segdp_old"], results[1].Result().Select(e => e.PrimaryName));
        // Restricting to annual frequency with no entity types still matches eight entities.
        Assert.Equal(8, results[2].Result().Count);
        Assert.False(results[3].Result(out _, out DownloadException empty));
        // Empty search text fails in its own result, with a message about having no words.
        Assert.Contains("no words", empty.Message);
    }

    [Fact]
    public void A_search_query_gives_the_union_of_its_sets()
    {
        var controller = new SearchDownloadController(m_connector, m_cache, new Clock(), null, NullLogger.Instance, null);
        var loader = new SearchResultLoader(controller, m_connector);
        var region = new DictionaryAttributeDefinition(null, 1, "Region", TypeCode.String, "Region", null);
        var swedish = new QuerySet(new EntityDefinition(WellKnownEntityTypeNames.TimeSeries, "1", "Series", []));
        // IncludedAttributeValues takes a list of values, here one list holding only Sweden.
        swedish.IncludedAttributeValues.Add([new DictionaryAttributeValue(null, region, "SE", 1, "Sweden", null, null)]);
        var query = new SearchQuery { Sets = { swedish, new QuerySet(new EntityDefinition("Concept", "2", "Concept", [])) } };

        var result = loader.Search([query], CachePreference.AvoidCache).Single().Result();

        // The union lists the Swedish series first and then the concepts, in the order of the
        // sets.
        Assert.Equal(["secpi", "segdp", "sepop", "seunemp", "CPI", "GDP", "Population", "Unemployment"], result.Select(e => e.PrimaryName));
        Assert.False(result.IsTruncated);
    }

    [Fact]
    public void A_query_set_takes_free_text_and_included_attributes_and_leaves_out_excluded_attributes_and_values()
    {
        var controller = new SearchDownloadController(m_connector, m_cache, new Clock(), null, NullLogger.Instance, null);
        var loader = new SearchResultLoader(controller, m_connector);
        var region = new DictionaryAttributeDefinition(null, 1, "Region", TypeCode.String, "Region", null);
        var series = new EntityDefinition(WellKnownEntityTypeNames.TimeSeries, "1", "Series", []);
        var prices = new QuerySet(series) { FreeText = "cpi" };
        // uscpi is kept out of the prices set by the excluded US value, yet the expected list
        // still holds it, so one set's exclusions do not restrict the other sets.
        prices.ExcludedAttributeValues.AddRange(new[] { "US", "DE", "FR", "JP", "GB" }.Select((r, i) => new DictionaryAttributeValue(null, region, r, i, r, null, null)));
        var withoutRegion = new QuerySet(series);
        withoutRegion.ExcludedAttributes.Add(region);
        var usWithSource = new QuerySet(series) { FreeText = "United States" };
        usWithSource.IncludedAttributes.Add(new DictionaryAttributeDefinition(null, 2, "Source", TypeCode.String, "Source", null));

        var result = loader.Search([new SearchQuery { Sets = { prices, withoutRegion, usWithSource } }], CachePreference.AvoidCache).Single().Result();

        Assert.Equal(["cacpi", "itcpi", "secpi", "usdcad", "usdeur", "usdgbp", "usdjpy", "usdsek", "useaster", "uscpi", "usgdp", "uspop", "usunemp"], result.Select(e => e.PrimaryName));
    }

    [Fact]
    public async Task The_comments_on_entities_come_per_name_and_an_unknown_name_is_an_error()
    {
        var loader = new EntityCommentLoader(new DownloadAndDeserialize(m_connector, m_cache, null, NullLogger.Instance));

        var results = await Task.WhenAll(loader.DownloadEntityComments(["usgdp", "uscpi", "nosuchseries"], CachePreference.AvoidCache, CancellationToken.None));

        // usgdp has two comments, and the text of the result begins with the first one.
        Assert.Equal(2, results[0].Result().Comments.Count);
        Assert.StartsWith("Seasonally adjusted", results[0].Result().ToString());
        // A known series without comments gives an empty list, not an error.
        Assert.Empty(results[1].Result().Comments);
        Assert.Contains("nosuchseries", results[2].DownloadError.Message);
    }

    [Fact]
    public async Task A_stored_file_is_loaded_back_and_a_missing_one_is_an_error()
    {
        var loader = new FileLoader(new DownloadAndDeserialize(m_connector, m_cache, null, NullLogger.Instance), m_connector, m_cache);
        // The file is first written with a raw put call, with its path escaped as a query value,
        // so that the loader below has something to read back.
        await m_connector.CallWithoutResponse("ClientsFile?a=put&path=" + Uri.EscapeDataString("/client/test/keys.xml"), XmlRequestData.Post(new XElement("keys", new XElement("key", "US"))));

        var stored = await loader.DownloadXmlFileAsync("/client/test/keys.xml", CachePreference.AvoidCache, WellKnownCachePolicyNames.Config, CancellationToken.None);
        var missing = await loader.DownloadXmlFileAsync("/client/test/none.xml", CachePreference.AvoidCache, WellKnownCachePolicyNames.Config, CancellationToken.None);

        Assert.Equal("US", stored.Result().Root.Element("key").Value);
        // A missing file gives a failed result whose message holds the requested path.
        Assert.False(missing.Result(out _, out DownloadException error));
        Assert.Contains("/client/test/none.xml", error.Message);
    }

    [Fact]
    public async Task Sign_in_needs_a_user_of_the_server_and_a_session()
    {
        var wrongPassword = DataServerFixture.CreateConnector(m_server.Configuration(password: "wrong"));
        var error = await Assert.ThrowsAsync<WebConnectorException>(() => wrongPassword.EnsureLoggedIn());
        // A wrong password fails with status 401 on the thrown exception.
        Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
        // A user of an account provider signs in through it, not with a password.
        var providerUser = DataServerFixture.CreateConnector(m_server.Configuration("sso.user", "demo"));
        error = await Assert.ThrowsAsync<WebConnectorException>(() => providerUser.EnsureLoggedIn());
        Assert.Contains("account provider", error.Message);

        // After signing out, the next request signs in again.
        await m_connector.EnsureLoggedIn();
        await m_connector.Logout();
        // This plain request must succeed after Logout, which requires the connector to sign in
        // again by itself.
        var policies = await m_connector.DownloadJsonAsync<CachePolicy[]>("CachePolicies");
        Assert.Contains(policies, p => p.Name == WellKnownCachePolicyNames.Entity);
    }
}
