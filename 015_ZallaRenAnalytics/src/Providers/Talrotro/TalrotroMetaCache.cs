/*
 * Caches MetaAttributeCollection items, built with the name "entity.SharedInfo" and a selector
 * that takes each item's first "PrimName" value as a string.
 */
using System.Collections.Generic;

using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;

namespace ZallaRen.Analytics.Providers.Talrotro
{
    public sealed class TalrotroMetaCache : ItemCacheBase<MetaAttributeCollection>
    {
        /// <summary>
        /// Has no behaviour of its own. Policy, settings, clock and logger all go straight to the
        /// base cache, along with a null comparer and a null final string.
        /// </summary>
        public TalrotroMetaCache(
            ISettingsRepository settingsRepository,
            ICachePolicyManager policyManager,
            IClock clock,
            ILogger logger)
            : base(
                policyManager,
                "entity.SharedInfo",
                settingsRepository,
                x => x.GetFirstValue<string>("PrimName"),
                clock,
                logger,
                (IEqualityComparer<string>)null,
                (string)null)
        {
        }
    }
}
