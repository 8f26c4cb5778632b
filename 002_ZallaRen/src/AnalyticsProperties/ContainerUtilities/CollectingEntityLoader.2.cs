/*
 * Decorates an entity loader so that every entity it downloads successfully is also kept in
 * memory, keyed by name and by whether revision history was requested. The download overloads
 * forward to the inner loader, pair each returned task with its request name by position, and wrap
 * it in StoreInCache, which awaits the download and records the entity under a lock. For entities
 * whose type is not TimeSeries, it also gathers string meta-attribute values filed under that type
 * name on the entities cached so far, merging them into a per-type set. Entities, EntitiesCount
 * and DynamicExpressionEntities expose the collected results.
 */
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
    public class CollectingEntityLoader : IEntityLoader
    {
        private readonly IEntityLoader m_entityLoader;
        /// <summary>
        /// Guards both dictionaries, since StoreInCache continuations can complete on different
        /// threads.
        /// </summary>
        private readonly object m_lock;

        /// <summary>
        /// Holds one entry per name and revision-history flag; the first entity stored for a pair
        /// is the one kept.
        /// </summary>
        private readonly Dictionary<(string EntityName, bool IncludeRevisionHistory), EntityData> m_cache;
        /// <summary>
        /// Maps an entity type to the string meta-attribute values found under that type name on
        /// other cached entities.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> m_dynamicExpressionCache;

        public CollectingEntityLoader(IEntityLoader entityLoader)
        {
            m_entityLoader = entityLoader;
            m_lock = new object();
            m_cache = new Dictionary<(string EntityName, bool IncludeRevisionHistory), EntityData>();
            m_dynamicExpressionCache = new Dictionary<string, HashSet<string>>();
        }

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<string> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // The overloads without a request context forward with null for it.
            return DownloadEntitiesAndDeserializeAsync(names, expectedEntityType, includeRevisionHistory, cachePreference, null, cancellationToken);
        }

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<ItemRequest> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            return DownloadEntitiesAndDeserializeAsync(names, expectedEntityType, includeRevisionHistory, cachePreference, null, cancellationToken);
        }

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<string> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            // Zip pairs tasks with names by position, so the inner loader must yield one task per
            // name, in the same order. The sequence is lazy, so nothing is cached until it is
            // enumerated and the tasks are awaited.
            return m_entityLoader.DownloadEntitiesAndDeserializeAsync(names, expectedEntityType, includeRevisionHistory, cachePreference, requestContext, cancellationToken)
                .Zip(names, ValueTuple.Create)
                .SelectTuple((Task<DownloadResult<EntityData>> t, string n) => StoreInCache(t, n, includeRevisionHistory));
        }

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<ItemRequest> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            // The cache key is taken from the request's nested Name.Name string.
            return m_entityLoader.DownloadEntitiesAndDeserializeAsync(names, expectedEntityType, includeRevisionHistory, cachePreference, requestContext, cancellationToken)
                .Zip(names, ValueTuple.Create)
                .SelectTuple((Task<DownloadResult<EntityData>> t, ItemRequest n) => StoreInCache(t, n.Name.Name, includeRevisionHistory));
        }

        private async Task<DownloadResult<EntityData>> StoreInCache(Task<DownloadResult<EntityData>> task, string name, bool includeRevisionHistory)
        {
            var content = await task.ConfigureAwait(false);
            // Failed downloads are returned unchanged and are not cached.
            if (!content.Result(out EntityData entity, out _))
            {
                return content;
            }
            lock (m_lock)
            {
                if (entity.EntityType != "TimeSeries")
                {
                    // The new entity is not in m_cache yet, so its own attributes are excluded.
                    // Example: if two cached entities hold values "a" and "b" under the key X,
                    // storing an entity of type X yields {a, b}; OfType drops values that are not
                    // strings.
                    var expressions = m_cache.Values.SelectMany(e =>
                    {
                        if (e.MetaAttributes.TryGetValues(entity.EntityType, out var values))
                        {
                            return values.OfType<string>();
                        }
                        return Array.Empty<string>();
                    }).ToHashSet();
                    // TryAdd creates the set for a type seen for the first time; for a type
                    // already present, the new values are merged into the existing set.
                    if (!m_dynamicExpressionCache.TryAdd(entity.EntityType, expressions))
                    {
                        m_dynamicExpressionCache[entity.EntityType].AddRange(expressions);
                    }
                }
                // TryAdd keeps the first entity stored for a key, so downloading the same name
                // with the same flag again does not replace it.
                m_cache.TryAdd((name, includeRevisionHistory), entity);
            }
            return content;
        }

        /// <summary>
        /// Flattens each key and value into one tuple; the projection is lazy and reflects the
        /// dictionary at the moment it is enumerated.
        /// </summary>
        public IEnumerable<(string EntityName, bool IncludeRevisionHistory, EntityData Entity)> Entities => m_cache.Select(p => (p.Key.EntityName, p.Key.IncludeRevisionHistory, p.Value));

        public int EntitiesCount => m_cache.Count;

        public IEnumerable<(string EntityType, HashSet<string> Expressions)> DynamicExpressionEntities => m_dynamicExpressionCache.Select(kv => (kv.Key, kv.Value));
    }
}
