/*
 * Caches calculated series data models under a key pairing an Mri with an optional Revision,
 * handing ItemCacheBase the policy name "entity.TimeSeries" and its services, and empties the
 * whole cache whenever an injected reset manager raises ClearCachedData.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using System;
using Unity;

namespace ZallaRen.Analytics.CalculatedSeries
{
    public sealed class CalculatedSeriesCache : ItemCacheBase<ValueTuple<Mri, Revision?>, ICalculatedSeriesDataModel>
    {
        public CalculatedSeriesCache(ICachePolicyManager cachePolicyManager, ISettingsRepository settingsRepository, IClock clock, ILogger logger) : base(cachePolicyManager, "entity.TimeSeries", settingsRepository, clock, logger)
        {
        }

        [OptionalDependency]
        public IResetManager ResetManager
        {
            get { return _resetManager; }
            // Unhooks the previous manager before hooking the new one, so reassigning never leaves
            // two managers clearing this cache; assigning null only detaches.
            set
            {
                if (_resetManager != null) _resetManager.ClearCachedData -= OnClearCache;
                _resetManager = value;
                if (_resetManager != null) _resetManager.ClearCachedData += OnClearCache;
            }
        }
        IResetManager _resetManager;
        void OnClearCache(object sender, EventArgs e) => ClearCache();
    }
}
