/*
 * Runs search filters against the data server fixture. A search view's filter lists go into a
 * SearchEntityList, which an EntityListManager resolves over a real connector, cache and search
 * loader. Two more classes check the rules GenericSearchActivityViewModel.CreateSearchList uses to
 * turn filters into one list, and the filters that EntityListDirectory offers for selected
 * entities, with a filter saved and loaded again. Every test builds its own filter view model, so
 * no filter state carries over between tests.
 */
using System.Xml.Linq;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.EntityList;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using Belnetor.Tests.Communication;
using Xunit;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// The filters of a search view narrow the search that goes to the data server stand-in: the
/// search builds its list from the filters' entity lists as the search activity does, and the
/// entity list manager resolves it through the framework's search services.
/// </summary>
public sealed class SearchFilterTests : IClassFixture<DataServerFixture>
{
    /// <summary>
    /// Holds one definition collection and hands out the same one, already completed, for the async
    /// read.
    /// </summary>
    private sealed class Definitions : IEntityDefinitionCollectionSource
    {
        public EntityDefinitionCollection EntityDefinitionCollection { get; } = new();

        public Task<EntityDefinitionCollection> EntityDefinitionCollectionAsync => Task.FromResult(EntityDefinitionCollection);
    }

    private readonly EntityListManager m_manager;

    /// <summary>
    /// Builds connector, cache, download controller and loader, and defines the attributes Region
    /// and Source and the entity type TimeSeries. The manager's other dependencies are null.
    /// </summary>
    public SearchFilterTests(DataServerFixture server)
    {
        var connector = DataServerFixture.CreateConnector(server.Configuration());
        var cache = new DataCache(new CachePolicyManager(connector, NullLogger.Instance), new Clock());
        var loader = new SearchResultLoader(new SearchDownloadController(connector, cache, new Clock(), null, NullLogger.Instance, null), connector);
        var attributes = DictionaryAttributeCollection.LoadFromXml(XElement.Parse(
            "<attributes><attribute serverId='1' id='Region' description='Region'/><attribute serverId='2' id='Source' description='Source'/></attributes>"));
        var definitions = new Definitions();
        definitions.EntityDefinitionCollection.LoadFromXml(XElement.Parse("<entities><entity name='TimeSeries' id='1'/></entities>"));
        m_manager = new EntityListManager(null!, definitions, new TestAttributeSource(attributes), loader, null!);
    }

    /// <summary>
    /// With defaults off, each filter set starts empty.
    /// </summary>
    private static SearchFiltersViewModel Filters() =>
        new(DefaultFilterOption.DoNotApplyDefaults, null!, null!, null!, null!, null!);

    /// <summary>
    /// Searches the given types for the query, narrowed by the filters' current entity lists, and
    /// returns the primary names of the entities found.
    /// </summary>
    private async Task<IEnumerable<string>> Search(SearchFiltersViewModel filters, string query, params string[] types)
    {
        var search = new SearchEntityList(types, true, query, null, null, filters.GetEntityLists().ToList(), false);
        var result = await m_manager.ResolveEntityList(search, CachePreference.AvoidCache, CancellationToken.None);
        return result.Entities.Select(e => e.PrimaryName);
    }

    [Fact]
    public async Task Filters_narrow_the_search_sent_to_the_server()
    {
        var filters = Filters();
        // The unfiltered result is sorted so the later results, also sorted, can be compared with
        // it.
        var all = (await Search(filters, "cpi", "TimeSeries")).Order().ToList();
        Assert.Contains("decpi", all);

        // Values added to an including filter on the same attribute widen that filter.
        await filters.CombineFilter(new AttributeValueListDataModel("Region", "Region", ["SE"]), including: true);
        // Both calls name Region, so the second widens the first filter to SE and US instead of
        // adding a second filter.
        await filters.CombineFilter(new AttributeValueListDataModel("Region", "Region", ["US"]), including: true);
        Assert.Single(filters.Filters);
        // Combining a filter marks the search as needing to run again.
        Assert.True(filters.IsSearchDirty);
        Assert.Equal(["secpi", "uscpi"], (await Search(filters, "cpi", "TimeSeries")).Order());

        // Excluded, the values leave those series out; switched off, the filter is not sent.
        filters.Filters[0].IsExclude = true;
        // Except keeps the order of the sorted unfiltered list, so it compares directly with the
        // sorted result.
        Assert.Equal(all.Except(["secpi", "uscpi"]), (await Search(filters, "cpi", "TimeSeries")).Order());
        filters.Filters[0].IsDisabled = true;
        Assert.Equal(all, (await Search(filters, "cpi", "TimeSeries")).Order());
    }

    [Fact]
    public async Task A_filter_without_values_asks_only_for_the_attribute_and_pinned_filters_outlive_the_text()
    {
        var filters = Filters();
        // Without filters the query also finds useaster.
        Assert.Contains("useaster", await Search(filters, "United States", "TimeSeries"));
        // A Source filter with no values keeps only series that have a Source attribute at all.
        await filters.CombineFilter(new AttributeValueListDataModel("Source", "Source", []), including: true);
        Assert.Equal(["uscpi", "usgdp", "uspop", "usunemp"], (await Search(filters, "United States", "TimeSeries")).Order());

        // A pinned filter survives ClearTemporaryFilters, but the unpinned Region filter added
        // next does not.
        filters.Filters[0].IsPinned = true;
        await filters.CombineFilter(new AttributeValueListDataModel("Region", "Region", ["SE"]), including: false);
        filters.ClearTemporaryFilters();
        Assert.Equal("Source", Assert.Single(filters.Filters).EntityListViewModel.DataModel.Name);
    }
}

/// <summary>
/// The rules by which a search view turns its filters into the list it searches.
/// </summary>
public sealed class SearchListRuleTests
{
    /// <summary>
    /// Calls CreateSearchList with each filter list and whether it is included. Values of an
    /// EntityState list are parsed into the enum and all other values stay strings.
    /// </summary>
    private static Task<IEntityList> Create(string? query, params (IEntityList List, bool Included)[] filters) =>
        ZallaRen.WpfClient.ViewModels.GenericSearchActivityViewModel.CreateSearchList(filters, query,
            list => Task.FromResult<IReadOnlyList<object>>(((StaticAttributeValueList)list).AttributeValues
                .Select(v => list.EntityType == "EntityState" ? Enum.Parse<EntityState>(v) : (object)v).ToList()), null);

    [Fact]
    public async Task A_list_of_series_stands_alone_and_types_are_all_included_or_all_excluded()
    {
        // A series list on its own is returned unchanged as the search list.
        var series = new StaticEntityList("TimeSeries", [("usgdp", null)]);
        Assert.Same(series, await Create(null, (series, true)));
        // A series list together with a query, excluded, or next to an attribute filter is
        // refused, and so is including one entity type while excluding another.
        await Assert.ThrowsAsync<ZallaRen.Common.UserErrorException>(() => Create("gdp", (series, true)));
        await Assert.ThrowsAsync<ZallaRen.Common.UserErrorException>(() => Create(null, (series, false)));
        await Assert.ThrowsAsync<ZallaRen.Common.UserErrorException>(() => Create(null, (new StaticAttributeValueList("Region", ["SE"]), true), (series, true)));
        await Assert.ThrowsAsync<ZallaRen.Common.UserErrorException>(() => Create("gdp",
            (new StaticAttributeValueList("EntityType", ["TimeSeries"]), true), (new StaticAttributeValueList("EntityType", ["Concept"]), false)));

        // The state and type lists don't show up among the search's filters. Only the excluded
        // Region list remains, next to the query.
        var search = Assert.IsType<SearchEntityList>(await Create("gdp",
            (new StaticAttributeValueList("EntityState", ["Discontinued"]), true),
            (new StaticAttributeValueList("EntityType", ["TimeSeries"]), true),
            (new StaticAttributeValueList("Region", ["SE"]), false)));
        Assert.Equal("gdp", search.Query);
        Assert.Equal("Region", Assert.Single(search.Filters).List.EntityType);
    }
}

/// <summary>
/// The filters that the selected entities offer, and a filter set written and read back.
/// </summary>
public sealed class EntityListDirectoryTests
{
    [Fact]
    public async Task The_selection_offers_a_filter_per_searchable_attribute_on_the_values_all_share_and_a_filter_set_reads_back()
    {
        // Region and Source are searchable, but Unit is not.
        var attributes = DictionaryAttributeCollection.LoadFromXml(XElement.Parse(
            "<attributes><attribute serverId='1' id='Region' description='Region' isSearchable='true'/>" +
            "<attribute serverId='2' id='Source' description='Source' isSearchable='true'/>" +
            "<attribute serverId='3' id='Unit' description='Unit'/></attributes>"));
        var directory = new EntityListDirectory(new TestAttributeSource(attributes), null!);
        // Each entity's name is its region and source run together, and all entities share the
        // unit Index.
        static ZallaRen.Common.Entities.IEntityContent Entity(string region, string source)
        {
            var meta = new ZallaRen.Common.Entities.MetaAttributeCollection();
            meta.Add("Region", region);
            meta.Add("Source", source);
            meta.Add("Unit", "Index");
            return new ZallaRen.Common.Entities.BasicEntity(region + source, "TimeSeries", meta.MakeImmutable());
        }

        // Both entities share Region SE but differ in Source. Unit is not searchable, so Region is
        // the only filter offered.
        var actions = await directory.FindFilterActions([Entity("SE", "SCB"), Entity("SE", "IMF")]);

        var (category, filter) = Assert.Single(actions);
        Assert.Equal("Region", category);
        Assert.True(filter.IsMatch("Region", "SE"));

        // Save writes the filter into the Set element, and Load must read back an equivalent
        // filter.
        var group = new XDocument(new XElement("Set"));
        directory.Save(filter, group.Root!);
        var read = await directory.Load(group.Root!);
        Assert.True(read.IsEquivalentTo(filter));
    }
}
