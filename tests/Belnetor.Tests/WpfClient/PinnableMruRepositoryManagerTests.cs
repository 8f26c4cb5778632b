/*
 * Checks how PinnableMruRepositoryManager ranks recently used files: pinned ones first, then the
 * others newest first, each file once. The clock is advanced an hour between Adds so the use times
 * differ.
 */
using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using Xunit;

namespace Belnetor.Tests.WpfClient;

public class PinnableMruRepositoryManagerTests
{
    /// <summary>
    /// Now is set by the test, and UtcNow follows it.
    /// </summary>
    private sealed class SetClock : IClock
    {
        public DateTime Now { get; set; }
        public DateTime UtcNow => Now.ToUniversalTime();
        public DateTime ToLocalTime(DateTime dateTime) => dateTime.ToLocalTime();
        public Task CreateDelayedTask(int millisecondsDelay, CancellationToken cancellationToken) => Task.Delay(millisecondsDelay, cancellationToken);
    }

    private sealed class Repository : IRemoteMruRepository
    {
        public IDictionary<Mri, DateTime> RecentlyUsedFiles { get; } = new Dictionary<Mri, DateTime>();
        public IDictionary<Mri, DateTime> PinnedFiles { get; } = new Dictionary<Mri, DateTime>();
        public Task Load() => Task.CompletedTask;
    }

    [Fact]
    public void RanksPinnedFirstThenRecentNewestFirstEachOnce()
    {
        var clock = new SetClock { Now = new DateTime(2026, 3, 1) };
        var manager = new PinnableMruRepositoryManager(new Repository(), clock);
        Mri a = new("quanovel://private/filters/a.mbfilter"), b = new("quanovel://private/filters/b.mbfilter"), c = new("quanovel://private/filters/c.mbfilter");

        // a is used at 00:00, b at 01:00 and c at 02:00.
        foreach (var file in new[] { a, b, c })
        {
            manager.Add(file);
            clock.Now = clock.Now.AddHours(1);
        }
        manager.TogglePin(new ZallaRen.WpfClient.Utilities.PinnableMri(a) { IsPinned = true });

        // a is pinned, so it comes first. Then come c at 02:00 and b at 01:00, newest first, which
        // gives a, c, b.
        var ranked = manager.CreateRankedMruCollection();
        Assert.Equal(new[] { a, c, b }, ranked.Select(p => p.Mri));
        Assert.Equal(new[] { true, false, false }, ranked.Select(p => p.IsPinned));

        // Toggling the pinned first entry unpins a. With c removed, b at 01:00 ranks before a at
        // 00:00.
        manager.TogglePin(ranked.First());
        manager.Remove(c);
        Assert.Equal(new[] { b, a }, manager.CreateRankedMruCollection().Select(p => p.Mri));
    }
}
