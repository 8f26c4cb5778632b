/*
 * Caches MyListProperties items, keyed by each item's Source converted to a string, on top of
 * ItemCacheBase with the "entity.TimeSeries" name and the injected policy, settings, clock and
 * logger. When an optional reset manager is injected, its ClearCachedData event empties the whole
 * cache.
 */
using System;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Lists
{
    public sealed class MyListsCache : ItemCacheBase<MyListProperties>
    {
        IResetManager m_resetManager;

        public MyListsCache(ICachePolicyManager cachePolicyManager,
                          ISettingsRepository settingsRepository,
                          IClock clock,
                          ILogger logger)
            : base(cachePolicyManager,
                            "entity.TimeSeries",
                            settingsRepository,
                            x => x.Source.ToString(),
                            clock,
                            logger)
        {

        }

        [global::Unity.OptionalDependency]
        public IResetManager ResetManager
        {
            get { return m_resetManager; }
            // Detaching from the previous manager before storing the new one keeps a replaced
            // manager from still clearing this cache, and assigning the same instance again leaves
            // exactly one subscription.
            set
            {
                if (m_resetManager != null)
                    m_resetManager.ClearCachedData -= OnClearCache;

                m_resetManager = value;

                if (m_resetManager != null)
                    m_resetManager.ClearCachedData += OnClearCache;
            }
        }
        void OnClearCache(object sender, EventArgs e)
        {
            ClearCache();
        }
    }
}
