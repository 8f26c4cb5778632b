/*
 * Caches MacroResult objects per ItemIdentifier through ItemCacheBase under the
 * "entity.TimeSeries" key. When a reset manager is injected, its ClearCachedData event empties the
 * whole cache. Setting ResetManager moves the subscription from the old manager to the new one.
 */
using ZallaRen.DataSeries;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.Settings2;
using Unity;

using System;

namespace ZallaRen.Analytics.Providers.Macro;
public sealed class MacroResultCache : ItemCacheBase<ItemIdentifier, MacroResult>
{
    #region Fields

    private IResetManager m_resetManager;

    #endregion

    #region Methods

    public MacroResultCache (ICachePolicyManager cachePolicyManager, ISettingsRepository settingsRepository, IClock clock, ILogger logger)
        : base (cachePolicyManager, "entity.TimeSeries", settingsRepository, clock, logger)
    {
    }

    private void OnClearCache (object sender, EventArgs e)
    {
        this.ClearCache();
    }


    #endregion

    #region Properties

    /// <summary>
    /// Unity may leave this unset; the cache then gets no clear requests from a reset manager.
    /// </summary>
    [OptionalDependency]
    public IResetManager ResetManager
    {
        get
        {
            return this.m_resetManager;
        }
        set
        {
            // Unhooking first stops a replaced manager from still clearing this cache and keeping
            // it referenced.
            if (this.m_resetManager != null)
            {
                this.m_resetManager.ClearCachedData -= this.OnClearCache;
            }
            this.m_resetManager = value;
            if (this.m_resetManager != null)
            {
                this.m_resetManager.ClearCachedData += this.OnClearCache;
            }
        }
    }
    #endregion
}
