/*
 * Resolves entity names and attribute paths against an in-memory catalog and a two-attribute
 * dictionary. The catalog fake answers each requested name with the entity of that primary name,
 * or with a DownloadException. The dictionary marks Issuer as holding entity names, which lets an
 * attribute path step from a series to the entity that the series refers to.
 */
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using Xunit;

namespace Belnetor.Tests.Communication;

// The references that the COM API, the add-ins and the analyses resolve: entity names through the
// entity catalog, in the order asked for, and attribute paths across the entities they name.
public sealed class RelativeReferenceResolverTests
{
    private sealed class Catalog(params IEntity[] entities) : IEntityCatalog
    {
        /// <summary>
        /// Returns one already-completed task per name, in request order. ToList keeps the sequence
        /// from being rebuilt on each enumeration.
        /// </summary>
        public IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            names.Select(n => Task.FromResult(entities.FirstOrDefault(e => e.PrimaryName == n.Name.Name) is { } e
                ? new DownloadResult<IEntity>(e)
                : new DownloadResult<IEntity>(new DownloadException("not found: " + n.Name.Name)))).ToList();
    }

    private static IEntity Entity(string name, string attribute, object value) =>
        new BasicEntity(name, "Company", new MetaAttributeCollection(new Dictionary<string, object> { [attribute] = value }).MakeImmutable());

    private static readonly IDictionaryAttributeCollection Dictionary = DictionaryAttributeCollection.LoadFromXml(XElement.Parse(
        """
        <dictionary>
          <attribute id="Issuer" serverId="1" isEntity="true" />
          <attribute id="Country" serverId="2" />
        </dictionary>
        """));

    [Fact]
    public async Task EntityNamesResolveInOrderAndASearchPathReportsAnError()
    {
        var resolver = new RelativeReferenceResolver(new Catalog(Entity("acme", "Country", "se"), Entity("beta", "Country", "no")), new TestAttributeSource(Dictionary));

        // Results are read by position. The search-form name in the middle gets a DownloadError,
        // while the plain names on either side still resolve, each to its own entity.
        var results = (await resolver.ResolveRelativeReferences(
            new[] { "beta", "Company?name=acme", "acme" }.Select(n => (new ItemIdentifier(n), (IDictionary<string, string>)new Dictionary<string, string>())),
            CalculationContext.RootInstance, CancellationToken.None)).ToList();

        Assert.Equal("beta", results[0].Data.PrimaryName);
        Assert.NotNull(results[1].DownloadError);
        Assert.Equal("acme", results[2].Data.PrimaryName);
    }

    [Fact]
    public async Task AttributePathFollowsTheEntityItNames()
    {
        var resolver = new RelativeReferenceResolver(new Catalog(Entity("acme", "Country", "se")), new TestAttributeSource(Dictionary));
        var series = new MetaAttributeCollection(new Dictionary<string, object> { ["Issuer"] = "acme" });

        // Issuer.Country reads acme from the series, loads that entity and returns its Country,
        // se, with the dictionary's Country definition. The path Issuer alone returns the entity
        // itself, not the string.
        var country = (await resolver.ResolveAttributePath(series, "Issuer.Country", CancellationToken.None)).Single();
        var issuer = (await resolver.ResolveAttributePath(series, "Issuer", CancellationToken.None)).Single();

        Assert.Equal("se", country.Value);
        Assert.Equal("Country", country.Definition.Id);
        Assert.Equal("acme", ((IEntity)issuer.Value).PrimaryName);
    }
}
