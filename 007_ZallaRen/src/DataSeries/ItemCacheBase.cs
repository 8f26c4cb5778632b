/*
 * Keeps items in memory by key. StoreInCache saves each item with a strong reference, a weak
 * reference and its store time, then calls Trim. Trim demotes entries past the count or age limits
 * to weak-only, or drops them when weak references are not kept. LoadFromCache returns an item
 * only while it is still reachable, not older than the caller's cutoff and not expired under the
 * named cache policy. ScavengeCache drops unreachable and expired entries, then trims. The limits
 * are loaded once in the constructor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.Settings2;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Items kept in memory by name once they have been loaded, so the next request for the same
    /// name is served without loading it again. An item is fresh for the time that the cache policy
    /// gives; the memory cache configuration (<see cref="IItemMemoryCacheConfiguration"/>) limits how
    /// many items are held and for how long, after which an item is only weakly held for
    /// WeakReferenceCacheTime minutes when RetainWeakReferences is set.
    /// </summary>
    public abstract class ItemCacheBase<TName, TItem> : IItemCache<TName, TItem>
        where TItem : class
    {
        private sealed record Entry(TItem Item, WeakReference<TItem> Weak, DateTime StoredUtc)
        {
            /// <summary>
            /// The strong Item comes first. Once Trim sets Item to null, the value comes from the
            /// weak reference, and it is null after the item has been collected.
            /// </summary>
            public TItem Target => Item ?? (Weak.TryGetTarget(out var target) ? target : null);
        }

        private readonly ConcurrentDictionary<TName, Entry> m_entries;
        private readonly ICachePolicyManager m_cachePolicyManager;
        private readonly string m_cachePolicyName;
        private readonly IItemMemoryCacheConfiguration m_configuration;
        private readonly IClock m_clock;
        private readonly ILogger m_logger;

        protected ItemCacheBase(ICachePolicyManager cachePolicyManager, string cachePolicyName, ISettingsRepository settingsRepository,
            IClock clock, ILogger logger, IEqualityComparer<TName> comparer = null, string configurationName = null)
        {
            m_cachePolicyManager = cachePolicyManager;
            m_cachePolicyName = cachePolicyName;
            m_clock = clock;
            m_logger = logger;
            m_entries = new ConcurrentDictionary<TName, Entry>(comparer ?? EqualityComparer<TName>.Default);
            // Blocks on the asynchronous settings load, so the constructor returns only after the
            // configuration is available.
            m_configuration = settingsRepository.Load<IItemMemoryCacheConfiguration>(configurationName).Result;
        }

        public TItem LoadFromCache(TName name, DateTime? cutoff)
        {
            if (!m_entries.TryGetValue(name, out var entry))
            {
                return null;
            }
            var item = entry.Target;
            if (item == null)
            {
                // Removes the entry only if it is still this one, so an entry stored concurrently
                // under the same name survives.
                m_entries.TryRemove(KeyValuePair.Create(name, entry));
                return null;
            }
            // An entry stored before the cutoff, compared in UTC, counts as a miss but stays in
            // the dictionary.
            if (cutoff is DateTime cutoffTime && entry.StoredUtc < cutoffTime.ToUniversalTime())
            {
                return null;
            }
            // Expiry is checked on every read. An expired entry stays cached until ScavengeCache,
            // Trim or a removal drops it.
            return m_cachePolicyManager.FindCachePolicy(m_cachePolicyName).IsExpired(entry.StoredUtc, m_clock.UtcNow) ? null : item;
        }

        public void StoreInCache(TName name, TItem item)
        {
            // Replaces any earlier entry for the name, so the item's age restarts from now.
            m_entries[name] = new Entry(item, new WeakReference<TItem>(item), m_clock.UtcNow);
            Trim(m_clock.UtcNow);
        }

        public void ClearCache() => m_entries.Clear();

        public void ScavengeCache()
        {
            var now = m_clock.UtcNow;
            var policy = m_cachePolicyManager.FindCachePolicy(m_cachePolicyName);
            int removed = 0;
            // Works on a snapshot. Removing by key and value skips entries that were replaced
            // after the snapshot was taken.
            foreach (var pair in m_entries.ToList())
            {
                if ((pair.Value.Target == null || policy.IsExpired(pair.Value.StoredUtc, now)) && m_entries.TryRemove(pair))
                {
                    removed++;
                }
            }
            Trim(now);
            m_logger.LogDebug($"{GetType().Name}: {removed} expired items scavenged, {m_entries.Count} left.");
        }

        public void RemoveFromCache(TName name) => m_entries.TryRemove(name, out _);

        public void RemoveAll(Func<TName, bool> predicate)
        {
            foreach (var name in m_entries.Keys.Where(predicate).ToList())
            {
                m_entries.TryRemove(name, out _);
            }
        }

        /// <summary>
        /// Lets go of the items held longer than MaxCacheMinutes and of the oldest items beyond
        /// MaxCacheItems; the weakly held ones go when collected or WeakReferenceCacheTime minutes later.
        /// </summary>
        private void Trim(DateTime now)
        {
            var maxAge = TimeSpan.FromMinutes(m_configuration.MaxCacheMinutes);
            var weakAge = maxAge + TimeSpan.FromMinutes(m_configuration.WeakReferenceCacheTime);
            // Sorted newest first, so the index is the item's rank by recency. With MaxCacheItems
            // 1000, the 1001st newest item and every older one are demoted.
            var held = m_entries.Where(p => p.Value.Item != null).OrderByDescending(p => p.Value.StoredUtc).ToList();
            for (int i = 0; i < held.Count; i++)
            {
                if (i >= m_configuration.MaxCacheItems || held[i].Value.StoredUtc + maxAge <= now)
                {
                    if (m_configuration.RetainWeakReferences)
                    {
                        // The compare-and-swap leaves a concurrently replaced entry alone. Because
                        // of with, the Weak and StoredUtc values are kept, so the weak lifetime
                        // counts from the store time: with 60 and 30 minutes, the entry is dropped
                        // 90 minutes after it was stored.
                        m_entries.TryUpdate(held[i].Key, held[i].Value with { Item = null }, held[i].Value);
                    }
                    else
                    {
                        m_entries.TryRemove(held[i]);
                    }
                }
            }
            // Also sees the entries demoted just above, so one that has already been collected or
            // is past weakAge goes in the same call.
            foreach (var pair in m_entries.Where(p => p.Value.Item == null).ToList())
            {
                if (pair.Value.Target == null || pair.Value.StoredUtc + weakAge <= now)
                {
                    m_entries.TryRemove(pair);
                }
            }
        }
    }

    /// <summary>
    /// An item cache keyed by a name that the item itself gives.
    /// </summary>
    public abstract class ItemCacheBase<TItem> : ItemCacheBase<string, TItem>, IItemCache<TItem>
        where TItem : class
    {
        private readonly Func<TItem, string> m_nameSelector;

        protected ItemCacheBase(ICachePolicyManager cachePolicyManager, string cachePolicyName, ISettingsRepository settingsRepository,
            Func<TItem, string> nameSelector, IClock clock, ILogger logger, IEqualityComparer<string> comparer = null, string configurationName = null)
            : base(cachePolicyManager, cachePolicyName, settingsRepository, clock, logger, comparer, configurationName)
        {
            m_nameSelector = nameSelector;
        }

        /// <summary>
        /// The key comes from the item itself through the selector given to the constructor.
        /// </summary>
        public void StoreInCache(TItem item) => StoreInCache(m_nameSelector(item), item);
    }
}
