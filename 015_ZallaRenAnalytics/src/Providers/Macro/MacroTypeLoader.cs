/*
 * Resolves a macro type from a store and a name path, serving it from the item cache when possible
 * and otherwise asking each provider in order. The first non-null provider result is cached and
 * returned, and any nested names are then walked through TryGetType on that outer type. Loads that
 * miss the cache run through a pending-task cache under the same key, always for the outer type
 * only, so each caller resolves its own nested names afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.Utilities.Cache;

namespace ZallaRen.Analytics.Providers.Macro
{
    public sealed class MacroTypeLoader : IMacroTypeLoader
    {
        private readonly PendingTaskCache<MacroType> m_pendingTasks =
            new PendingTaskCache<MacroType>();

        private readonly Lazy<MacroTypeProvider>[] m_providers;
        private readonly IItemCache<MacroType> m_cache;

        public MacroTypeLoader(
            Lazy<MacroTypeProvider>[] providers,
            IItemCache<MacroType> cache)
        {
            m_providers = providers;
            m_cache = cache;
        }

        public Task<MacroType> TryLoadType(
            LoaderContext context,
            string store,
            IReadOnlyList<string> names,
            CachePreference cachePreference)
        {
            return TryLoadType(context, store, names, null, cachePreference);
        }

        public Task<MacroType> TryLoadType(
            LoaderContext context,
            string store,
            IReadOnlyList<string> names,
            IReadOnlyList<string> nestedNames,
            CachePreference cachePreference)
        {
            // With no providers nothing can be loaded, so the result is null and the cache is not
            // touched.
            if (m_providers == null)
                return Task.FromResult<MacroType>(null);

            string cacheKey = MacroTypeCache.GetCacheKey(store, names);

            context?.CheckCircularDependency(cacheKey);

            // A cached type is used only if it passes the preference's cutoff; a hit returns a
            // completed task and no provider is asked.
            var cachedResult = m_cache.LoadFromCache(cacheKey, cachePreference.Cutoff);

            // The pending load is started with null nested names because its result is shared
            // under cacheKey, and that key does not include them.
            return cachedResult != null
                ? Task.FromResult(ResolveNestedNames(cachedResult, nestedNames))
                : ResolveAfterLoad(m_pendingTasks.Load(cacheKey, 
                    _ => Load(new LoaderContext(context, cacheKey), store, names, null, cachePreference),
                    CancellationToken.None), nestedNames);
        }

        private static async Task<MacroType> ResolveAfterLoad(Task<MacroType> load, IReadOnlyList<string> nestedNames)
        {
            var type = await load.ConfigureAwait(false);
            // A null outer type stays null; passing it to ResolveNestedNames with nested names
            // would call TryGetType on null.
            return type == null ? null : ResolveNestedNames(type, nestedNames);
        }

        private async Task<MacroType> Load(
            LoaderContext context,
            string store,
            IReadOnlyList<string> names,
            IReadOnlyList<string> nestedNames,
            CachePreference cachePreference)
        {
            // Providers are Lazy, so each is created only when reached. Once one returns a type
            // the rest are skipped, and a miss from all of them returns null and caches nothing.
            foreach (var provider in m_providers)
            {
                var result = await provider.Value.TryLoadType(context, store, names, cachePreference)
                    .ConfigureAwait(false);

                if (result != null)
                {
                    m_cache.StoreInCache(result);
                    return ResolveNestedNames(result, nestedNames);
                }
            }

            return null;
        }

        private static MacroType ResolveNestedNames(MacroType type, IEnumerable<string> nestedNames)
        {
            if (nestedNames == null)
                return type;

            // Example: with names A and B, the type's TryGetType(A) result is then asked for B.
            // Any failed step gives null, and an empty list returns the type unchanged.
            foreach (string nestedName in nestedNames)
                if (!type.TryGetType(nestedName, out type))
                    return null;

            return type;
        }
    }
}
