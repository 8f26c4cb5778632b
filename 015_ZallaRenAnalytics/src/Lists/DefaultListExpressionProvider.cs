/*
 * Resolves one time series name per input region by searching for entities that carry both a
 * region value and a region key attribute value. GetRegionAttributes first turns the region names
 * into dictionary attribute values. GetEntities then looks up the key, builds one search query per
 * region and reads the first hit's alias or primary name. When a needed attribute is missing,
 * either method logs an error and returns a sequence of nulls, one per region.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Filters;
using ZallaRen.Communication.Search;
using ZallaRen.EntityList;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Lists
{
    public sealed class DefaultListExpressionProvider
    {
        private readonly EntityListEvaluationContext m_context;
        private readonly ILogger m_logger;

        public DefaultListExpressionProvider(EntityListEvaluationContext context, ILogger logger)
        {
            m_context = context;
            m_logger = logger;
        }

        public async Task<IEnumerable<string>> GetEntities(IEnumerable<string> regions, string keyValue, CancellationToken cancellationToken)
        {
            var regionCollection = await GetRegionAttributes(regions, cancellationToken).ConfigureAwait(false);

            var regionCollectionList = regionCollection.ToList();

            var regionKey = await (await m_context.AttributeDictionarySource.AttributeCollectionAsync.ConfigureAwait(false))
                .TryGetAttributeValue("RegionKey", keyValue, cancellationToken).ConfigureAwait(false);
            // Without the key no query can be built, so every region yields null. The count still
            // matches the input, so callers get one entry per region.
            if (regionKey == null)
            {
                m_logger.LogError($"No region key for {keyValue} found.");
                return Enumerable.Repeat<string>(null, regions.Count());
            }

            // Every query searches the TimeSeries entity definition and shares the same
            // one-element key list.
            var entityDefinition = (await m_context.EntityDefinitionCollectionSource.EntityDefinitionCollectionAsync.ConfigureAwait(false))["TimeSeries"];
            var keyCollection = new[] { regionKey };

            // The input is sliced by whether the resolved region value is null. Null groups yield
            // null names without any search, and each non-null group goes to the loader as one
            // batch of queries.
            return await regionCollectionList.SliceAndSplice(r => r == null,
                async (key, group) =>
                {
                    if (key)
                        return group.Select(s => (string)null);

                    var queries = group.Select(attributeValue =>
                        {
                            // Each query holds a single set with two included value lists: the
                            // shared region key and this region's value. The search is therefore
                            // narrowed by both.
                            var querySet = new QuerySet(entityDefinition);
                            querySet.IncludedAttributeValues.Add(keyCollection);
                            querySet.IncludedAttributeValues.Add(new[] { attributeValue });
                            var query = new SearchQuery();
                            query.Sets.Add(querySet);
                            return query;
                        })
                        .ToList();

                    return (await m_context.SearchResultLoader.SearchAsync(queries, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false))
                        .Select(r =>
                        {
                            // A result with null data or no entities gives null. Otherwise only
                            // the first entity's alias or primary name is used, and any further
                            // matches are ignored.
                            var collection = r.Data;
                            if (collection == null) return null;
                            var data = collection.FirstOrDefault();
                            return data?.AliasOrPrimaryName();
                        });
                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// GetEntities treats any null entry in the returned values as unresolved and gives it a
        /// null name.
        /// </summary>
        private async Task<IEnumerable<DictionaryAttributeValue>> GetRegionAttributes(IEnumerable<string> regions, CancellationToken cancellationToken)
        {
            IDictionaryAttributeCollection attributeCollection = await m_context.AttributeDictionarySource.AttributeCollectionAsync.ConfigureAwait(false);
            // If the dictionary has no Region attribute, one null per region keeps the result
            // aligned with the input.
            if (!attributeCollection.TryGetValue("Region", out DictionaryAttributeDefinition regionDefinition))
            {
                m_logger.LogError("Region attribute not found.");
                return Enumerable.Repeat<DictionaryAttributeValue>(null, regions.Count());
            }

            return await regionDefinition.TryGetValues(regions, cancellationToken).ConfigureAwait(false);
        }
    }
}
