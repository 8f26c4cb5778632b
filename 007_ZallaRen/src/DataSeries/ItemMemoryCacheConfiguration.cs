using ZallaRen.Settings2;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// How many loaded items the item caches hold, and for how long.
    /// </summary>
    public sealed class ItemMemoryCacheConfiguration : SettingsBase, IItemMemoryCacheConfiguration
    {
        [Setting(1000)]
        public int MaxCacheItems => GetValue<int>();

        [Setting(true)]
        public bool RetainWeakReferences => GetValue<bool>();

        [Setting(30)]
        public int WeakReferenceCacheTime => GetValue<int>();

        [Setting(60)]
        public int MaxCacheMinutes => GetValue<int>();
    }
}
