/*
 * Checks which periodic events the background task service publishes when a settable clock is
 * advanced and Tick is called. Subscriptions use the publisher thread, so each handler runs inside
 * Tick and the list is complete when Tick returns.
 */
using Prism.Events;
using ZallaRen.Common;
using ZallaRen.WpfClient;
using Xunit;

namespace Belnetor.Tests.WpfClient;

public class BackgroundTaskServiceTests
{
    private sealed class SetClock : IClock
    {
        public DateTime Now { get; set; }
        /// <summary>
        /// UtcNow follows Now, so setting Now alone moves both.
        /// </summary>
        public DateTime UtcNow => Now.ToUniversalTime();
        public DateTime ToLocalTime(DateTime dateTime) => dateTime.ToLocalTime();
        public Task CreateDelayedTask(int millisecondsDelay, CancellationToken cancellationToken) => Task.Delay(millisecondsDelay, cancellationToken);
    }

    [Fact]
    public void PublishesHourlyAfterAnHourDailyOnANewDateAndNightlyOnceANight()
    {
        var clock = new SetClock { Now = new DateTime(2026, 1, 5, 14, 0, 0) };
        var events = new EventAggregator();
        var published = new List<string>();
        events.GetEvent<HourlyTaskEvent>().Subscribe(() => published.Add("hourly"), ThreadOption.PublisherThread, true);
        events.GetEvent<DailyTaskEvent>().Subscribe(() => published.Add("daily"), ThreadOption.PublisherThread, true);
        events.GetEvent<NightlyTaskEvent>().Subscribe(() => published.Add("nightly"), ThreadOption.PublisherThread, true);
        using var service = new BackgroundTaskService(events, clock);

        clock.Now = new DateTime(2026, 1, 5, 14, 59, 0);
        service.Tick();
        // Less than an hour has passed since the start, so nothing is published.
        Assert.Empty(published);

        clock.Now = new DateTime(2026, 1, 5, 15, 0, 0);
        service.Tick();
        Assert.Equal(new[] { "hourly" }, published);

        published.Clear();
        clock.Now = new DateTime(2026, 1, 6, 0, 10, 0);
        service.Tick();
        // A new date after midnight brings all three events.
        Assert.Equal(new[] { "hourly", "daily", "nightly" }, published);

        published.Clear();
        clock.Now = new DateTime(2026, 1, 6, 3, 0, 0);
        service.Tick();
        // Later that same night only the hourly event is due again.
        Assert.Equal(new[] { "hourly" }, published);
    }
}
