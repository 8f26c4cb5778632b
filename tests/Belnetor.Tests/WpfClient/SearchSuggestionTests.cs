/*
 * Tests that search suggestions become the values a user can narrow a search by. Gather builds a
 * dictionary with a value-list attribute, Region, and an entity attribute, Country, plus a Country
 * title definition and a stub catalog. It hands them to
 * SearchSuggestionTransformer.GatherSuggestions with a projector that flattens each value into a
 * tuple. Suggestion builds the input: one suggestion per attribute name, holding its values with
 * weights and a count of entities that no value covers. The tests compare the gathered tuples in
 * order and check that an attribute missing from the dictionary makes the whole call throw.
 */
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using Xunit;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// The suggestions of a search turned into the values a user can narrow it by, as the search
/// result processing starts it.
/// </summary>
public sealed class SearchSuggestionTests
{
    /// <summary>
    /// Serves one definition collection that the caller fills after construction; the async
    /// property returns that same instance, so XML loaded into it later is seen through both
    /// members.
    /// </summary>
    private sealed class Definitions : IEntityDefinitionCollectionSource
    {
        public EntityDefinitionCollection EntityDefinitionCollection { get; } = new();

        public Task<EntityDefinitionCollection> EntityDefinitionCollectionAsync => Task.FromResult(EntityDefinitionCollection);
    }

    // Countries by name; a name the catalog doesn't have fails to load.
    private sealed class Countries : IEntityCatalog
    {
        /// <summary>
        /// Returns one completed task per requested name, in request order; for the name "missing"
        /// it returns a result whose entity is null, which is how a failed load looks here.
        /// </summary>
        public IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            names.Select(n => Task.FromResult(new DownloadResult<IEntity>(n.Name.Name == "missing" ? null : Country(n.Name.Name))));

        /// <summary>
        /// Every country shares Continent Europe and differs only in Name, the upper-cased name, so
        /// "fr" gets Name FR; the expected titles and categories depend on this.
        /// </summary>
        private static IEntity Country(string name)
        {
            var meta = new MetaAttributeCollection();
            meta.Add("Continent", "Europe");
            meta.Add("Name", name.ToUpperInvariant());
            return new BasicEntity(name, "Country", meta.MakeImmutable());
        }
    }

    private static Task<IReadOnlyList<(string Id, string Title, int Count, string Category, bool IsValue)>> Gather(params SearchSuggestion[] suggestions)
    {
        // Region uses a value list holding only US and UK, so XX has no entry and drops out;
        // Country is marked as an entity attribute, so its values are loaded through the catalog.
        var attributes = DictionaryAttributeCollection.LoadFromXml(XElement.Parse(
            "<attributes><attribute serverId='1' id='Region' description='Region' usesValueList='true'>" +
            "<value serverId='10' value='US' description='United States'/><value serverId='11' value='UK' description='United Kingdom'/></attribute>" +
            "<attribute serverId='2' id='Country' description='Country' isEntity='true'/></attributes>"));
        var definitions = new Definitions();
        // Country titles combine Continent and Name; the test expects the part shared by all
        // loaded countries, Europe, to move into the category as "Country (Europe)".
        definitions.EntityDefinitionCollection.LoadFromXml(XElement.Parse(
            "<entities><entity name='Country' id='1'><title><attr>Continent</attr><attr>Name</attr></title></entity></entities>"));
        // The projector keeps the id, the English title, the count, the English description and
        // the value flag, and drops the comment and attribute, so whole results compare as plain
        // tuples.
        return SearchSuggestionTransformer.GatherSuggestions(suggestions, new Countries(), attributes,
            new TitleGenerator(definitions, new TestAttributeSource(attributes)),
            (id, title, comment, count, attribute, description, isValue) => (id, title.English, count, description.English, isValue),
            new CalculationContext(), CancellationToken.None);
    }

    /// <summary>
    /// notCovered becomes CountNotCovered, and each (Name, Weight) pair becomes an entry, kept in
    /// the given order.
    /// </summary>
    private static SearchSuggestion Suggestion(string name, int notCovered, params (string Name, int Weight)[] values)
    {
        var suggestion = new SearchSuggestion { Name = name, CountNotCovered = notCovered };
        suggestion.Values.AddRange(values.Select(v => new SearchSuggestionEntry { Name = v.Name, Weight = v.Weight }));
        return suggestion;
    }

    [Fact]
    public async Task Each_suggested_value_gets_its_title_and_count_and_uncovered_entities_a_not_any_entry()
    {
        // Traced: Region gives US with its weight 8 as the count, drops XX, then adds a "Not any"
        // entry counting the 2 uncovered entities; Country gives fr 5 and de 3, and missing is
        // skipped.
        var values = await Gather(
            Suggestion("Region", 2, ("US", 8), ("XX", 1)),
            Suggestion("Country", 0, ("fr", 5), ("missing", 4), ("de", 3)));

        Assert.Equal(
        [
            ("US", "United States", 8, "Region", true),
            // A value the dictionary doesn't know is left out.
            (null, "Not any Region", 2, "Region", false),
            // Entities are titled by what tells them apart, the common part going to the category;
            // one that fails to load is left out without shifting the others' counts.
            ("fr", "FR", 5, "Country (Europe)", true),
            ("de", "DE", 3, "Country (Europe)", true),
        ], values);
    }

    [Fact]
    public async Task A_suggestion_for_an_attribute_the_dictionary_lacks_fails_the_gathering()
    {
        // Colour is not among the dictionary's attributes, so the whole gathering is expected to
        // throw rather than skip that suggestion.
        await Assert.ThrowsAsync<InvalidOperationException>(() => Gather(Suggestion("Colour", 0, ("red", 1))));
    }
}
