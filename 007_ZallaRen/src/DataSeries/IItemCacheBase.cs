/*
 * Cache access by name: load with an optional cutoff time, clear, scavenge, or remove one name or
 * every name a predicate matches.
 */
using System;

namespace ZallaRen.DataSeries
{
    public interface IItemCacheBase<TName, TItem>
    {
        TItem LoadFromCache(TName name, DateTime? cutoff);

        void ClearCache();

        void ScavengeCache();

        void RemoveFromCache(TName name);

        void RemoveAll(Func<TName, bool> predicate);
    }
}
