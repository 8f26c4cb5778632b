using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// The entities a search finds: those of the given entity types (or, with entityTypesIncluded
    /// false, of every other type) that have the words of the query, the included attributes and,
    /// per included filter, one of its values, and none of the excluded attributes or of the values
    /// of an excluded filter. A filter that resolves to no values, or an <see cref="AllAttributeValueList"/>,
    /// asks only that its attribute be set (or, excluded, not set). The filters are the list's
    /// parents: <see cref="EntityListManager"/> resolves their values first.
    /// </summary>
    public sealed class SearchEntityList : IEntityListOperation, IEntityListFromAttributeValuesExecution
    {
        private readonly IReadOnlyList<string> m_entityTypes;
        private readonly bool m_entityTypesIncluded;
        private readonly IReadOnlyList<string> m_includedAttributes;
        private readonly IReadOnlyList<string> m_excludedAttributes;
        private readonly bool m_includeDiscontinued;

        public SearchEntityList(IEnumerable<string> entityTypes, bool entityTypesIncluded, string? query,
            IReadOnlyList<string>? includedAttributes, IReadOnlyList<string>? excludedAttributes,
            IReadOnlyList<(IEntityList List, bool Included)> filters, bool includeDiscontinued)
        {
            m_entityTypes = entityTypes.ToList();
            m_entityTypesIncluded = entityTypesIncluded;
            Query = query;
            m_includedAttributes = includedAttributes ?? Array.Empty<string>();
            m_excludedAttributes = excludedAttributes ?? Array.Empty<string>();
            Filters = filters;
            m_includeDiscontinued = includeDiscontinued;
        }

        /// <summary>
        /// Where the reporter of the result's use comes from; without one, nothing is reported.
        /// </summary>
        public IResolver? Resolver { get; set; }

        public string? Query { get; }

        public IReadOnlyList<(IEntityList List, bool Included)> Filters { get; }

        public IReadOnlyList<IEntityList> ParentEntityList => Filters.Select(f => f.List).ToList();

        public Guid Id { get; } = Guid.NewGuid();

        public string UniqueAttribute => WellKnownAttributeNames.EntityPrimName;

        public string EntityType => "Search";

        public void SaveToXml(XElement document)
        {
            var ns = document.Name.Namespace;
            document.Add(new XElement(ns + "Query", Query),
                m_entityTypes.Select(t => new XElement(ns + "EntityType", new XAttribute("Included", m_entityTypesIncluded), t)));
            foreach (var (list, included) in Filters)
            {
                var filter = new XElement(ns + "Filter", new XAttribute("Included", included));
                list.SaveToXml(filter);
                document.Add(filter);
            }
        }

        /// <summary>
        /// The search request that the filters narrow, from the values that they resolved to (in
        /// the order of <see cref="Filters"/>).
        /// </summary>
        public async Task<SearchQuery> CreateSearchQuery(IReadOnlyList<Task<(IReadOnlyList<DictionaryAttributeValue> attributeValues, bool cached)>> parentAttributeValues, EntityListEvaluationContext context)
        {
            var definitions = await context.EntityDefinitionCollectionSource.EntityDefinitionCollectionAsync.ConfigureAwait(false);
            var set = new QuerySet { FreeText = Query };
            set.EntityTypes.AddRange(m_entityTypesIncluded
                ? m_entityTypes.Select(type => definitions[type])
                : definitions.Values.Where(d => !m_entityTypes.Contains(d.TypeName, StringComparer.OrdinalIgnoreCase)));
            foreach (var attribute in m_includedAttributes)
            {
                set.IncludedAttributes.Add(await StaticAttributeValueList.GetDefinition(context, attribute).ConfigureAwait(false));
            }
            foreach (var attribute in m_excludedAttributes)
            {
                set.ExcludedAttributes.Add(await StaticAttributeValueList.GetDefinition(context, attribute).ConfigureAwait(false));
            }
            for (var i = 0; i < Filters.Count; i++)
            {
                var (list, included) = Filters[i];
                var values = (await parentAttributeValues[i].ConfigureAwait(false)).attributeValues;
                if (list is AllAttributeValueList || values.Count == 0)
                {
                    var definition = await StaticAttributeValueList.GetDefinition(context, list.EntityType).ConfigureAwait(false);
                    (included ? set.IncludedAttributes : set.ExcludedAttributes).Add(definition);
                }
                else if (included)
                {
                    set.IncludedAttributeValues.Add(values.ToList());
                }
                else
                {
                    set.ExcludedAttributeValues.AddRange(values);
                }
            }
            var query = new SearchQuery { IncludeDiscontinuedSeries = m_includeDiscontinued };
            query.Sets.Add(set);
            return query;
        }

        public async Task<ResolveEntityListResult> GetListOfEntities(IReadOnlyList<Task<(IReadOnlyList<DictionaryAttributeValue> attributeValues, bool cached)>> parentAttributeValues, EntityListEvaluationContext context, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var query = await CreateSearchQuery(parentAttributeValues, context).ConfigureAwait(false);
            var results = await context.SearchResultLoader.SearchAsync(new[] { query }, cachePreference, cancellationToken).ConfigureAwait(false);
            var found = results[0].Result();
            ISearchResultUsageReporter? reporter = null;
            Resolver?.TryResolve(out reporter);
            return new ResolveEntityListResult(found, null, found.IsTruncated, reporter: reporter);
        }
    }
}
