/*
 * Settings for the memory cache: item and minute limits, and weak-reference retention.
 */
namespace ZallaRen.DataSeries
{
    public interface IItemMemoryCacheConfiguration
    {
        int MaxCacheItems { get; }

        bool RetainWeakReferences { get; }

        int WeakReferenceCacheTime { get; }

        int MaxCacheMinutes { get; }
    }
}
