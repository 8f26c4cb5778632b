/*
 * Runs EntityListManager on a two-level list: a union over two fixed lists of time-series names.
 * The nested classes implement just enough of the entity-list interfaces for the manager to
 * resolve each parent, hand the parents' pending results to the union and return the union's
 * merged result. The manager receives null for every service, so this resolution path must not use
 * any of them. A second check shows that asking for an attribute value list from an ordinary
 * entity list is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.EntityList;
using Xunit;

namespace Belnetor.Tests.Core;

// An entity list built on other lists: the manager resolves the parents first and hands their results to the list.
public sealed class EntityListManagerTests
{
    /// <summary>
    /// Leaf list whose result is always its constructor names as BasicEntity time series, not
    /// truncated, with null as the second result argument. It ignores parent data, context and
    /// cache preference.
    /// </summary>
    private sealed class FixedList(params string[] names) : IEntityList, IEntityListFromEntitiesExecution
    {
        public Guid Id { get; } = Guid.NewGuid();
        public string UniqueAttribute => "PrimaryName";
        public string EntityType => "TimeSeries";
        public IReadOnlyList<string> EntityNames => names;
        public void SaveToXml(XElement document) { }

        public Task<ResolveEntityListResult> GetListOfEntities(IReadOnlyList<Task<ResolveEntityListResult>> parentEntityData, EntityListEvaluationContext context, CachePreference cachePreference, CancellationToken cancellationToken) =>
            Task.FromResult(new ResolveEntityListResult(names.Select(n => (IEntity)new BasicEntity(n, "TimeSeries", MetaAttributeCollection.Empty)).ToList(), null, false));
    }

    /// <summary>
    /// Operation list. ParentEntityList exposes the parents for the manager to resolve.
    /// GetListOfEntities awaits the parents' tasks, concatenates their entities in parent order,
    /// keeps the first entity for each primary name, and marks the result truncated if any parent
    /// result was.
    /// </summary>
    private sealed class UnionList(params IEntityList[] parents) : IEntityListOperation, IEntityListFromEntitiesExecution
    {
        public Guid Id { get; } = Guid.NewGuid();
        public string UniqueAttribute => "PrimaryName";
        public string EntityType => "TimeSeries";
        public IReadOnlyList<IEntityList> ParentEntityList => parents;
        public IReadOnlyList<string> EntityNames => [];
        public void SaveToXml(XElement document) { }

        public async Task<ResolveEntityListResult> GetListOfEntities(IReadOnlyList<Task<ResolveEntityListResult>> parentEntityData, EntityListEvaluationContext context, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var parentResults = await Task.WhenAll(parentEntityData);
            return new ResolveEntityListResult(parentResults.SelectMany(r => r.Entities).DistinctBy(e => e.PrimaryName).ToList(), null, parentResults.Any(r => r.Truncated));
        }
    }

    [Fact]
    public async Task ResolvesParentsBeforeTheListAndRefusesAListOfAnotherKind()
    {
        var manager = new EntityListManager(null!, null!, null!, null!, null!);

        // The parents share uscpi, so the union must hold three entities, not four.
        var result = await manager.ResolveEntityList(new UnionList(new FixedList("usgdp", "uscpi"), new FixedList("uscpi", "degdp")), CachePreference.DownloadIfExpired, CancellationToken.None);

        // The order follows the first parent and then the one new name from the second, because
        // DistinctBy keeps each first occurrence.
        Assert.Equal(["usgdp", "uscpi", "degdp"], result.Entities.Select(e => e.PrimaryName));
        // A FixedList is not an attribute value list, so the test expects NotSupportedException
        // rather than an empty result.
        await Assert.ThrowsAsync<NotSupportedException>(() => manager.ResolveAttributeValueList(new FixedList("usgdp"), CancellationToken.None));
    }
}
