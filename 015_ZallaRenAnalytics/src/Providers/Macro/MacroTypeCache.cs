/*
 * Caches macro types under each type's ToString form, Store.Name, and empties itself whenever an
 * optional reset manager raises ClearCachedData. GetCacheKey builds the lookup key from a store
 * and a list of names.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using Unity;

namespace ZallaRen.Analytics.Providers.Macro
{
    public sealed class MacroTypeCache : ItemCacheBase<MacroType>
    {
        private IResetManager m_resetManager;

        public MacroTypeCache(
            ICachePolicyManager cachePolicyManager,
            ISettingsRepository settingsRepository,
            Common.IClock clock,
            ILogger logger)
            : base(cachePolicyManager,
                "entity.TimeSeries",
                settingsRepository,
                x => x.ToString(),
                clock,
                logger)
        {
        }

        [OptionalDependency]
        public IResetManager ResetManager
        {
            get => m_resetManager;
            // Detaches from the previous manager before attaching to the new one, so replacing or
            // nulling the manager leaves no stale handler that would still clear this cache.
            set
            {
                if (m_resetManager != null)
                    m_resetManager.ClearCachedData -= OnClearCache;

                m_resetManager = value;

                if (m_resetManager != null)
                    m_resetManager.ClearCachedData += OnClearCache;
            }
        }

        /// <summary>
        /// Example: store System with names EntityTypes and Country gives
        /// System.EntityTypes.Country; null names give "System." with a trailing dot.
        /// </summary>
        public static string GetCacheKey(string store, IEnumerable<string> names) => $"{store}.{names?.JoinStrings(".")}";

        private void OnClearCache(object sender, EventArgs e)
        {
            ClearCache();
        }
    }
}
