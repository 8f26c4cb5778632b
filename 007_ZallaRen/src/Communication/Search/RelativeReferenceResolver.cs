/*
 * Turns relative references into entities, and attribute paths into values or entities. References
 * that are entity names are loaded together through the entity catalog and handed back in the
 * asked order. Every other reference and every relative search gets an error result, and parsing a
 * search path throws. An attribute path is walked one dot-separated part at a time against the
 * dictionary's attribute definitions. An entity attribute's values are loaded as entities whose
 * meta attributes feed the next part, and a plain attribute can only end the path.
 */
namespace ZallaRen.Communication.Search
{
    using ZallaRen.Common.Entities;
    using ZallaRen.Communication.Download;
    using ZallaRen.Communication.Entity;
    using ZallaRen.DataSeries;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Resolves references for the COM API, the add-ins and the analyses: a name that is an entity
    /// reference (<see cref="Identifier.IsEntityReference"/>) is the entity of that name, loaded
    /// through the entity catalog; an attribute path ("Issuer.Country") walks the attributes of the
    /// given meta attributes, loading the entities that an entity attribute names on the way.
    /// The search-path forms (a reference holding '?' or '[', <see cref="ResolveRelativeSearch"/>,
    /// <see cref="ParseSearchPath"/>) have no syntax in any file here and are not resolved.
    /// </summary>
    public sealed class RelativeReferenceResolver : IRelativeReferenceResolver
    {
        private readonly IEntityCatalog m_entityCatalog;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;

        public RelativeReferenceResolver(IEntityCatalog entityCatalog, IDictionaryAttributeCollectionSource attributeCollectionSource)
        {
            m_entityCatalog = entityCatalog;
            m_attributeCollectionSource = attributeCollectionSource;
        }

        public async Task<IEnumerable<DownloadResult<IEntity>>> ResolveRelativeReferences(
            IEnumerable<(ItemIdentifier Id, IDictionary<string, string> Parameters)> relativeReferences,
            CalculationContext calculationContext,
            CancellationToken cancellationToken)
        {
            var references = relativeReferences.ToList();
            // Only entity references are loaded, and their requests keep the order in which those
            // references appear.
            var entityRequests = references.Where(r => Identifier.IsEntityReference(r.Id.Name)).Select(r => new ItemRequest(r.Id)).ToList();
            // The loaded results are queued in request order, so dequeuing once per entity
            // reference below pairs each reference with its own entity.
            var loaded = new Queue<DownloadResult<IEntity>>(await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(entityRequests, calculationContext, cancellationToken)).ConfigureAwait(false));

            // In the order asked for: each entity reference takes its loaded entity.
            return references.Select(r => Identifier.IsEntityReference(r.Id.Name)
                ? loaded.Dequeue()
                : new DownloadResult<IEntity>(new DownloadException($"The relative reference '{r.Id.Name}' cannot be resolved: search paths are not supported."))).ToList();
        }

        public Task<IEnumerable<DownloadResult<RelativeSearchResult>>> ResolveRelativeSearch(
            IReadOnlyCollection<(ItemIdentifier Id, IDictionary<string, string> Parameters)> relativeReferences,
            CachePreference cachePreference,
            bool includeDiscontinued,
            SeriesCalendarFrequency? frequencyFilter,
            SearchMode searchMode,
            CalculationContext calculationContext,
            CancellationToken cancellationToken)
        {
            // Every reference fails alike, with one error result each in the given order, and
            // nothing is downloaded.
            return Task.FromResult<IEnumerable<DownloadResult<RelativeSearchResult>>>(relativeReferences
                .Select(r => new DownloadResult<RelativeSearchResult>(new DownloadException($"The relative search '{r.Id.Name}' cannot be resolved: search paths are not supported.")))
                .ToList());
        }

        public async Task<IEnumerable<ResolveAttributePathResult>> ResolveAttributePath(
            MetaAttributeCollection metaAttributeCollection,
            string attributePath,
            CancellationToken cancellationToken)
        {
            // The dictionary's attribute definitions, looked up by each part of the path.
            var attributes = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
            // For example, "Issuer.Country": if Issuer is an entity attribute, its values name
            // issuer entities that are loaded. Country is then read from each issuer's meta
            // attributes and gives the results.
            var parts = attributePath.Split('.');
            var metas = new List<MetaAttributeCollection> { metaAttributeCollection };
            var results = new List<ResolveAttributePathResult>();
            for (int i = 0; i < parts.Length; i++)
            {
                // An unknown attribute anywhere in the path gives no results at all, even for
                // parts already walked.
                if (!attributes.TryGetValue(parts[i], out var definition))
                    return Array.Empty<ResolveAttributePathResult>();

                // Values are gathered across all current collections; a collection lacking the
                // attribute adds nothing.
                var values = metas.SelectMany(m => m.TryGetValues(parts[i], out var v) ? v : new List<object>()).ToList();
                bool last = i == parts.Length - 1;
                // A plain attribute stops the walk, and before the last part it leaves the results
                // empty.
                if (!definition.IsEntity)
                {
                    // Only the path's last attribute may hold plain values.
                    if (last)
                        results.AddRange(values.Select(v => new ResolveAttributePathResult(definition, v)));
                    break;
                }

                // Each value's string form is taken as an entity name. Names that fail to load
                // drop out, so the next part may read fewer collections.
                var entities = await LoadEntities(values.Select(v => v.ToString()!), cancellationToken).ConfigureAwait(false);
                if (last)
                    results.AddRange(entities.Select(e => new ResolveAttributePathResult(definition, e)));
                else
                    metas = entities.Select(e => e.MetaAttributes).ToList();
            }

            return results;
        }

        public Task<(SearchQuery SearchQuery, DictionaryAttributeValue ParameterizedAttributePath)> ParseSearchPath(string relativeReference,
            bool separateLastPart, IDictionary<string, string> parameters, CancellationToken cancellationToken)
        {
            // Always throws; no search-path syntax is parsed here.
            throw new NotSupportedException($"The search path '{relativeReference}' cannot be parsed: search paths are not supported.");
        }

        private async Task<List<IEntity>> LoadEntities(IEnumerable<string> names, CancellationToken cancellationToken)
        {
            var requests = names.Select(n => new ItemRequest(new ItemIdentifier(n))).ToList();
            var loaded = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(requests, CalculationContext.RootInstance, cancellationToken)).ConfigureAwait(false);
            // Keeps only results with no error and with data, in request order.
            return loaded.Where(r => r.DownloadError == null && r.Data != null).Select(r => r.Data).ToList();
        }
    }
}
