/*
 * Wraps another entity loader and records every successfully downloaded entity, keyed by the
 * requested name and the revision-history flag. Each download task from the wrapped loader is
 * paired with its requested name and routed through `StoreInCache`. `StoreInCache` awaits the task
 * and updates two dictionaries under `m_lock`. For non-time-series entities it also gathers string
 * meta-attribute values from earlier cached entities into a per-type set. Results are exposed
 * through `Entities`, `EntitiesCount` and `DynamicExpressionEntities`.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Download;
using ZallaRen.Communication;
using ZallaRen.Analytics.Tree;
using ZallaRen;
using ZallaRen.Common.Extensions;

#endregion Using Directives


namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
    #region Class CollectingEntityLoader

    /// <summary>
    /// A simple collector of entities
    /// </summary>
    public class CollectingEntityLoader : IEntityLoader
    {
        IEntityLoader m_entityLoader;
        /// <summary>
        /// Taken by `StoreInCache` around every update to both dictionaries, since several download
        /// tasks can finish concurrently.
        /// </summary>
        readonly object m_lock;

        // Keyed by entity name (for time series, this is the underlying file name and not the time series name)
        readonly Dictionary<ValueTuple<string, bool>, EntityData> m_cache;
        /// <summary>
        /// Maps an entity type to the strings found under that type's key in the `MetaAttributes`
        /// of entities cached before an entity of that type arrived.
        /// </summary>
        readonly Dictionary<string, HashSet<string>> m_dynamicExpressionCache;


        public CollectingEntityLoader(IEntityLoader entityLoader) 
        {
            this.m_entityLoader = entityLoader;
            this.m_lock = new object();
            this.m_cache = new Dictionary<ValueTuple<string, bool>, EntityData>();
            this.m_dynamicExpressionCache = new Dictionary<string, HashSet<string>>();
        }

        /// <summary>
        /// Failed results pass through untouched. Successful ones are returned as the same result
        /// object after caching.
        /// </summary>
        private async Task<DownloadResult<EntityData>> StoreInCache(Task<DownloadResult<EntityData>> task, string name, bool includeRevisionHistory)
        {
            var result = await task.ConfigureAwait(false);
            if(!result.Result(out var entity, out var exception))
            {
                // we don't want to cache failed downloads as we want the user to receive the information at first opportunity
                // and then be able to correct the underlying proble (which will involve a re-download)
                //
                return result;
            }


            lock (this.m_lock)
            {
                // Example: an entity of type "X" arrives and an already cached entity has
                // `MetaAttributes["X"] = {"a","b"}`, giving `{"a","b"}` for "X". Because the new
                // entity is added to `m_cache` only afterwards, its own attributes are not
                // included. Non-string values are dropped by `OfType`.
                if(entity.EntityType != "TimeSeries")
                {
                    // add the result to the cache of all dynamic expression entities
                    //
                    var additionalEntities = this.m_cache.Values.SelectMany(e =>
                    {
                        if (e.MetaAttributes.TryGetValues(entity.EntityType, out var values))
                        {
                            return values.OfType<string>();
                        }

                        return Array.Empty<string>();
                    }).ToHashSet();


                    // The first entity of a type creates the set; later ones union their findings
                    // into it, and the `HashSet` drops duplicates.
                    if (!this.m_dynamicExpressionCache.TryAdd(entity.EntityType, additionalEntities))
                    {
                        this.m_dynamicExpressionCache[entity.EntityType].AddRange(additionalEntities);
                    }
                }


                // raw cache
                //
                this.m_cache.TryAdd((name, includeRevisionHistory), entity);
            }

            // The cache is filled with `TryAdd`, so the first entity stored for a given (name,
            // flag) pair is kept and later downloads of it are ignored.
            return result;
        }


        #region Implementation of IEntityLoader interface

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<string> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // Delegates with a default request context so that caching still happens.
            return this.DownloadEntitiesAndDeserializeAsync(names, expectedEntityType, includeRevisionHistory, cachePreference, default(Communication.Download.WebRequestContext), cancellationToken);
        }

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<ItemRequest> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            return this.DownloadEntitiesAndDeserializeAsync(names, expectedEntityType, includeRevisionHistory, cachePreference, default(Communication.Download.WebRequestContext), cancellationToken);
        }

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<string> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            // `Zip` pairs tasks with names by position, which assumes the inner loader yields one
            // task per name in the same order. `names` is enumerated again here. The sequence is
            // lazy, so nothing is cached until it is enumerated and its tasks awaited.
            return this.m_entityLoader.DownloadEntitiesAndDeserializeAsync(names, expectedEntityType, includeRevisionHistory, cachePreference, requestContext, cancellationToken)
                .Zip(names, (t, n) => (t, n))
                .SelectTuple((task, name) =>
                {
                    return this.StoreInCache(task, name, includeRevisionHistory);
                });
        }

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<ItemRequest> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            return this.m_entityLoader.DownloadEntitiesAndDeserializeAsync(names, expectedEntityType, includeRevisionHistory, cachePreference, requestContext, cancellationToken)
                .Zip(names, (t, n) => (t, n))
                .SelectTuple((task, name) =>
                {
                    // Caches under the request's `Name.Name.Name` string, matching the string-name
                    // overload's key.
                    return this.StoreInCache(task, name.Name.Name, includeRevisionHistory);
                });
        }

        /// <summary>
        /// Projects each cache entry into a named tuple of name, flag and entity.
        /// </summary>
        public IEnumerable<(string, bool, EntityData)> Entities => this.m_cache.Select(p => (name: p.Key.Item1, includeRevisionHistory: p.Key.Item2, entity: p.Value));
        public int EntitiesCount => this.m_cache.Count;


        /// <summary>
        /// Yields each entity type with its live set of collected strings.
        /// </summary>
        public IEnumerable<(string type, HashSet< string> values)> DynamicExpressionEntities => this.m_dynamicExpressionCache.Select(kv => (kv.Key, kv.Value));
        

       
        #endregion Implementation of IEntityLoader interface
    }
    #endregion Class CollectingEntityLoader
}
