using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.EntityList;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Lists
{
    public sealed class DefaultListExpressionProvider
    {
        readonly EntityListEvaluationContext m_context;
        readonly ILogger m_logger;

        public DefaultListExpressionProvider(EntityListEvaluationContext context, ILogger logger)
        {
            m_context = context;
            m_logger = logger;
        }

        /// <summary>
        /// Converts a list of regions into a list of entity names of size equal to or greater than the number of regions.
        /// If an entity could not be found then its entry in the result is null.
        /// </summary>
        /// <param name="regions">A list of region names.</param>
        /// <param name="keyValue">The region number based on constant definitions.</param>
        public async Task<IEnumerable<string>> GetEntities(IEnumerable<string> regions, string keyValue, CancellationToken cancellationToken)
        {
            // Resolve regions to attribute objects
            var regionAttributes = (await GetRegionAttributes(regions, cancellationToken).ConfigureAwait(false)).ToList();

            // Resolve combination region
            var attribute = await (await m_context.AttributeDictionarySource.AttributeCollectionAsync.ConfigureAwait(false)).TryGetAttributeValue("RegionKey", keyValue, cancellationToken).ConfigureAwait(false);

            // An unknown key value still returns one null per region, so callers keep a result the
            // same length as the input.
            if (attribute == null)
            {
                m_logger.LogError($"No region key for {keyValue} found.");
                // Enumerates regions again, so the sequence must be safe to enumerate more than
                // once.
                return Enumerable.Repeat<string>(null, regions.Count());
            }

            var entityDefinitionCollection = await m_context.EntityDefinitionCollectionSource.EntityDefinitionCollectionAsync.ConfigureAwait(false);
            var timeSeriesDefinition = entityDefinitionCollection["TimeSeries"];
            var keyCollection = new DictionaryAttributeValue[] { attribute };

            // Runs of null attributes become null names without a search, and each run of found
            // attributes is searched as one batch, so result positions follow the input order.
            return await regionAttributes.SliceAndSplice(r => r == null,
                async (key, group) =>
                {
                    if (key)
                    {
                        return group.Select(s => null as string);
                    }

                    // Each query requires both the combination region key and the region
                    // attribute, giving one query per region in the run.
                    var searchQueries = group.Select(attributeValue =>
                         {
                             var set = new QuerySet(timeSeriesDefinition);

                             set.IncludedAttributeValues.Add(keyCollection);
                             set.IncludedAttributeValues.Add(new[] { attributeValue });

                             var searchQuery = new SearchQuery();

                             searchQuery.Sets.Add(set);
                             return searchQuery;
                         }).ToList();

                    // One result per query, in query order; a missing result collection or an
                    // empty one yields null, otherwise the first entity's alias or primary name.
                    return (await m_context.SearchResultLoader.SearchAsync(searchQueries, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false)).Select((r) =>
                    {
                        var searchResultCollection = r.Data;
                        if (searchResultCollection == null)
                        {
                            return null;
                        }
                        var entityData = searchResultCollection.FirstOrDefault();
                        if (entityData == null)
                        {
                            return null;
                        }
                        return entityData.AliasOrPrimaryName();
                    });
                }).ConfigureAwait(false);
        }

        /// <summary>
        /// Converts a list of regions into a list of attributes of size equal to or greater than the number of regions.
        /// If an attribute could not be found then its entry in the result is null.
        /// </summary>
        /// <param name="regions">A list of region names.</param>
        async Task<IEnumerable<DictionaryAttributeValue>> GetRegionAttributes(IEnumerable<string> regions, CancellationToken cancellationToken)
        {
            if (!(await m_context.AttributeDictionarySource.AttributeCollectionAsync.ConfigureAwait(false)).TryGetValue("Region", out DictionaryAttributeDefinition regionAttributeDefinition))
            {
                m_logger.LogError("Region attribute not found.");
                // Without the Region definition every region maps to null, keeping one entry per
                // input region.
                return Enumerable.Repeat<DictionaryAttributeValue>(null, regions.Count());
            }

            return await regionAttributeDefinition.TryGetValues(regions, cancellationToken).ConfigureAwait(false);
        }
    }
}
