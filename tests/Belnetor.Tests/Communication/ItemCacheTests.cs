/*
 * Drives the Talrotro metadata cache with a clock the test sets by hand and a policy source that
 * gives every policy the same lifetime, so expiry and eviction can be stepped through without
 * waiting. CreateCache registers the memory-cache settings before building the cache, so each test
 * chooses its own item limit.
 */
using ZallaRen.Analytics.Providers.Talrotro;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;
using Xunit;

namespace Belnetor.Tests.Communication;

/// <summary>
/// The item caches (ItemCacheBase) through the series metadata cache, as the Talrotro provider
/// resolves it.
/// </summary>
public sealed class ItemCacheTests
{
    private sealed class SetClock : IClock
    {
        public DateTime Now { get; set; }
        public DateTime UtcNow => Now.ToUniversalTime();
        public DateTime ToLocalTime(DateTime dateTime) => dateTime.ToLocalTime();
        public Task CreateDelayedTask(int millisecondsDelay, CancellationToken cancellationToken) => Task.Delay(millisecondsDelay, cancellationToken);
    }

    private sealed class FixedPolicies : ICachePolicyManager
    {
        /// <summary>
        /// Every policy name gets 15. The first test shows that this lasts fifteen minutes of the
        /// set clock.
        /// </summary>
        public CachePolicy FindCachePolicy(string cachePolicyName) => new(cachePolicyName, 15);
        public Task<CachePolicy> FindCachePolicyAsync(string cachePolicyName) => Task.FromResult(FindCachePolicy(cachePolicyName));
    }

    private readonly SetClock m_clock = new() { Now = new DateTime(2026, 3, 2, 9, 0, 0) };

    private IItemCache<MetaAttributeCollection> CreateCache(int maxCacheItems)
    {
        var settings = new SettingsRepository(null, NullLogger.Instance);
        // With RetainWeakReferences off, an item pushed out past MaxCacheItems is expected not to
        // be found again.
        settings.RegisterSetting<IItemMemoryCacheConfiguration, ItemMemoryCacheConfiguration>(null, [],
            new Dictionary<string, object> { { "MaxCacheItems", maxCacheItems }, { "RetainWeakReferences", false } });
        return new TalrotroMetaCache(settings, new FixedPolicies(), m_clock, NullLogger.Instance);
    }

    /// <summary>
    /// Items are looked up by the name held in PrimName, which is the name the tests pass to
    /// LoadFromCache.
    /// </summary>
    private static MetaAttributeCollection Meta(string name) => new(new Dictionary<string, object> { { "PrimName", name } });

    [Fact]
    public void ServesAStoredItemByItsNameUntilItsPolicyExpiresOrTheCutoffIsLater()
    {
        var cache = CreateCache(10);
        var item = Meta("GDP");
        cache.StoreInCache(item);

        Assert.Same(item, cache.LoadFromCache("GDP", null));
        // A cutoff one minute after the store time is later than the item, so the item is not
        // served even though its policy has not run out.
        Assert.Null(cache.LoadFromCache("GDP", m_clock.Now.AddMinutes(1)));
        m_clock.Now = m_clock.Now.AddMinutes(15);
        Assert.Null(cache.LoadFromCache("GDP", null));
    }

    [Fact]
    public void LetsGoOfTheOldestItemsBeyondMaxCacheItems()
    {
        var cache = CreateCache(2);
        foreach (var name in new[] { "A", "B", "C" })
        {
            cache.StoreInCache(Meta(name));
            // Advancing the clock between stores gives A, B and C distinct ages. With a limit of
            // two, the oldest, A, is the one let go.
            m_clock.Now = m_clock.Now.AddMinutes(1);
        }

        Assert.Null(cache.LoadFromCache("A", null));
        Assert.NotNull(cache.LoadFromCache("B", null));
        Assert.NotNull(cache.LoadFromCache("C", null));
    }
}
