/*
 * Adds storing to the base cache; the single-type form keys by string and only holds reference
 * types.
 */
namespace ZallaRen.DataSeries
{
    public interface IItemCache<T> : IItemCacheBase<string, T> where T : class
    {
        void StoreInCache(T item);
    }

    public interface IItemCache<TName, TItem> : IItemCacheBase<TName, TItem>
    {
        void StoreInCache(TName name, TItem item);
    }
}
