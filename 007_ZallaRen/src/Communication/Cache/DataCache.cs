/*
 * Stores each download as a byte array, together with the time it was stored, in a concurrent
 * dictionary keyed by cache policy name and item id, so batches on other threads can read and
 * write at once. Reads rebuild the object by running a caller's deserializer over a read-only
 * stream of the bytes. Writes either serialize through a caller's writer or take the bytes as
 * given. Age is judged only when reading with OnlyIfNotExpired or when scavenging, both times
 * through the policy's IsExpired with the clock's UTC time.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Cache
{
    /// <summary>
    /// Keeps downloads in memory as the bytes they were stored as, by cache policy name and id,
    /// fresh for the time that their cache policy gives.
    /// </summary>
    public sealed class DataCache : IDataCache
    {
        private sealed record Entry(byte[] Data, DateTime StoredUtc);

        private readonly ConcurrentDictionary<(string Policy, string Id), Entry> m_entries = new();
        private readonly ICachePolicyManager m_cachePolicyManager;
        private readonly IClock m_clock;

        public DataCache(ICachePolicyManager cachePolicyManager, IClock clock)
        {
            m_cachePolicyManager = cachePolicyManager;
            m_clock = clock;
        }

        /// <summary>
        /// A null policy name is stored under the empty name, so all entries without a policy fall
        /// in one bucket for ExpireItems and ScavengeCache.
        /// </summary>
        private static (string, string) Key(DownloadItemInformation itemInformation) => (itemInformation.CachePolicyName ?? string.Empty, itemInformation.Id);

        public object LoadFromCache(DownloadItemInformation itemInformation, Func<Stream, object> createObjectFromStream, LoadCacheAction cacheAction, DateTime? cacheCutoff)
        {
            if (!m_entries.TryGetValue(Key(itemInformation), out var entry))
            {
                return null;
            }
            // Only OnlyIfNotExpired checks age; any other action returns the entry however old it
            // is, as a failed download or a not-modified answer needs.
            if (cacheAction == LoadCacheAction.OnlyIfNotExpired)
            {
                // The cutoff is checked first: an entry stored at 10:00 UTC with a cutoff of 10:05
                // UTC is refused even if its policy still holds it fresh.
                if (cacheCutoff is DateTime cutoff && entry.StoredUtc < cutoff.ToUniversalTime())
                {
                    return null;
                }
                if (m_cachePolicyManager.FindCachePolicy(itemInformation.CachePolicyName).IsExpired(entry.StoredUtc, m_clock.UtcNow))
                {
                    return null;
                }
            }

            // The stream is read-only and disposed on return, so the deserializer cannot alter the
            // stored bytes and must finish reading before it returns.
            using var stream = new MemoryStream(entry.Data, false);
            return createObjectFromStream(stream);
        }

        public void StoreInCache(object item, DownloadItemInformation itemInformation, object data, Action<DownloadItemInformation, object, Stream> writeDataToStream)
        {
            byte[] bytes;
            if (writeDataToStream != null)
            {
                using var stream = new MemoryStream();
                writeDataToStream(itemInformation, data, stream);
                bytes = stream.ToArray();
            }
            else
            {
                // Without a writer, the data must already be a byte array, or the cast throws
                // InvalidCastException.
                bytes = (byte[])data;
            }
            m_entries[Key(itemInformation)] = new Entry(bytes, m_clock.UtcNow);
        }

        public void UpdateNotModified(DownloadItemInformation itemInformation)
        {
            var key = Key(itemInformation);
            if (m_entries.TryGetValue(key, out var entry))
            {
                // The record copy keeps the bytes and only moves the stored time to now, so a
                // not-modified answer restarts the freshness period; an id not in the cache stays
                // absent.
                m_entries[key] = entry with { StoredUtc = m_clock.UtcNow };
            }
        }

        public void ClearCache() => m_entries.Clear();

        public async Task ScavengeCache()
        {
            var now = m_clock.UtcNow;
            // Iterates a snapshot so entries can be removed during the loop; now is read once, so
            // every entry is judged against the same instant.
            foreach (var item in m_entries.ToList())
            {
                var policy = await m_cachePolicyManager.FindCachePolicyAsync(item.Key.Policy).ConfigureAwait(false);
                if (policy.IsExpired(item.Value.StoredUtc, now))
                {
                    m_entries.TryRemove(item.Key, out _);
                }
            }
        }

        public bool ExpireItem(DownloadItemInformation itemInformation) => m_entries.TryRemove(Key(itemInformation), out _);

        public Task ExpireItems(string cachePolicy)
        {
            foreach (var key in m_entries.Keys.Where(k => k.Policy == cachePolicy).ToList())
            {
                m_entries.TryRemove(key, out _);
            }
            return Task.CompletedTask;
        }
    }
}
