/*
 * Caches MyListProperties items keyed by their Source string, under the "entity.TimeSeries" cache
 * policy name. When an optional reset manager is injected, its ClearCachedData event empties the
 * whole cache.
 */
using System;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;

namespace ZallaRen.Analytics.Lists;

public sealed class MyListsCache : ItemCacheBase<MyListProperties>
{
    private IResetManager m_resetManager;

    public MyListsCache(ICachePolicyManager cachePolicyManager, ISettingsRepository settingsRepository,
        IClock clock, ILogger logger)
        : base(cachePolicyManager, "entity.TimeSeries", settingsRepository, x => x.Source.ToString(), clock, logger)
    {
    }

    [global::Unity.OptionalDependency]
    public IResetManager ResetManager
    {
        get { return m_resetManager; }
        set
        {
            // Unsubscribing from the previous manager first keeps a replaced manager from holding
            // this cache alive. It also stops that manager from clearing the cache. Removing works
            // because delegates of the same local function on the same instance compare equal.
            if (m_resetManager != null)
                m_resetManager.ClearCachedData -= OnClearCache;

            m_resetManager = value;

            if (m_resetManager != null)
                m_resetManager.ClearCachedData += OnClearCache;

            void OnClearCache(object sender, EventArgs e)
            {
                ClearCache();
            }
        }
    }
}
