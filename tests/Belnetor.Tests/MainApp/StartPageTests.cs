/*
 * Covers two start page models: NewsfeedViewModel, which reads a feed through INewsfeedDownloader
 * and publishes the items it has not seen before, and NotificationList, which turns subscription
 * update events from an EventAgency into list items and raises NewNotificationsEvent. Downloader
 * serves whatever items the test has added. ErrorSink rethrows every report, so any error a model
 * reports fails the test. Both tests collect published events through EventAggregator
 * subscriptions kept with a strong reference.
 */
using System.ServiceModel.Syndication;
using Prism.Events;
using Xunit;
using ZallaRen;
using ZallaRen.AnalyticsProperties.Services.EventSubscription;
using ZallaRen.Common;
using ZallaRen.Services.Events;
using ZallaRen.WpfClient.Modules.EventSubscriptions;
using ZallaRen.WpfClient.Modules.EventSubscriptions.ViewModels;
using ZallaRen.WpfClient.Modules.Newsfeed;
using ZallaRen.WpfClient.Modules.Notifications;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// The start page's news and notifications: what counts as new, and which updates are shown.
/// </summary>
public sealed class StartPageTests
{
    private sealed class Downloader : INewsfeedDownloader
    {
        public List<SyndicationItem> Items { get; } = new();

        /// <summary>
        /// Copies Items at each call, so items added afterwards reach only the next download. The
        /// false in the tuple reports that the feed did not come from a cache.
        /// </summary>
        public Task<(SyndicationFeed feed, bool isCache)> DownloadFeed(string feedName) =>
            Task.FromResult((new SyndicationFeed(Items.ToList()), false));
    }

    private sealed class ErrorSink : IErrorSink
    {
        /// <summary>
        /// Every overload throws, either the given exception or a new one carrying the format as
        /// its message.
        /// </summary>
        public void ReportUserError(Exception exception) => throw exception;
        public void ReportUserError(string format, params object[] arguments) => throw new Exception(format);
        public void ReportUserError(Exception exception, string format, params object[] arguments) => throw exception;
        public void ReportError(Exception exception) => throw exception;
        public void ReportError(string format, params object[] arguments) => throw new Exception(format);
        public void ReportError(Exception exception, string format, params object[] arguments) => throw exception;
        public void ReportWarning(Exception exception) => throw exception;
        public void ReportWarning(string format, params object[] arguments) => throw new Exception(format);
        public void ReportWarning(Exception exception, string format, params object[] arguments) => throw exception;
        public void ReportInfo(Exception exception) => throw exception;
        public void ReportInfo(string format, params object[] arguments) => throw new Exception(format);
        public void ReportInfo(Exception exception, string format, params object[] arguments) => throw exception;
    }

    [Fact]
    public async Task NewsItemsFirstSeenOnALaterLoadAreNew()
    {
        var downloader = new Downloader();
        downloader.Items.Add(new SyndicationItem("Old", "", null, "a", DateTimeOffset.Now.AddDays(-1)));
        var events = new EventAggregator();
        var newItems = new List<string>();
        bool? hasNew = null;
        // NewNewsItemsEvent carries the items judged new, and NewNewsItemEvent carries a flag;
        // both are recorded here.
        events.GetEvent<NewNewsItemsEvent>().Subscribe(items => newItems.AddRange(items.Select(i => i.Id)), true);
        events.GetEvent<NewNewsItemEvent>().Subscribe(value => hasNew = value, true);

        var news = new NewsfeedViewModel(downloader, events, new ErrorSink());
        // Building the model raises no NewNewsItemEvent, so the first feed, holding only a, is not
        // reported as new.
        Assert.Null(hasNew);

        downloader.Items.Add(new SyndicationItem("New", "", null, "b", DateTimeOffset.Now));
        await news.Refresh();

        // Refresh sees a again and b for the first time, so only b is reported, and the list shows
        // b, the newer item, before a.
        Assert.Equal(["b"], newItems);
        Assert.True(hasNew);
        Assert.Equal(["b", "a"], news.Items.Select(i => i.Id));
    }

    private sealed class State : INotificationListState
    {
        /// <summary>
        /// Delete updates are hidden. Update and Add, which are not in the dictionary, end up shown
        /// in the test below.
        /// </summary>
        public IDictionary<string, bool> NotificationFilter { get; } = new Dictionary<string, bool> { ["Delete"] = false };
    }

    [Fact]
    public async Task OnlyOthersUpdatesOfShownKindsAndSubscriptionsAreNotified()
    {
        var agency = new EventAgency(NoForeground.Instance);
        var events = new EventAggregator();
        var notified = 0;
        events.GetEvent<NewNotificationsEvent>().Subscribe(value => notified += value ? 1 : 0, true);
        var list = new NotificationList(new State(), agency, events, NoForeground.Instance);
        var folder = new Mri("quanovel://remoteprivatefilestore/private/filestore/Reports/");
        // Default subscription for the updates; the d update uses a copy with ShowOnStartPage set
        // to false.
        var shown = new EventSubscription(folder, true, false, true, []);
        // Builds one update for a file under the folder. Own marks it as the user's own update,
        // and a missing subscription falls back to shown.
        SubscriptionUpdatedPayload Update(string file, UpdateType type, bool own = false, EventSubscription subscription = null) =>
            new(new ItemUpdatedPayload(folder.Combine(file), null, type, DateTime.Now, folder, false), false, own, subscription ?? shown);
        var subscriptionEvent = agency.GetEvent<EventSubscriptionEvent, SubscriptionUpdatedPayload>();

        // Five updates, of which only a and e should stay: b is the user's own, c is a Delete
        // hidden by the filter, and d comes from a subscription not shown on the start page.
        await subscriptionEvent.Publish(Update("a.mbnd", UpdateType.Update));
        await subscriptionEvent.Publish(Update("b.mbnd", UpdateType.Update, own: true));
        await subscriptionEvent.Publish(Update("c.mbnd", UpdateType.Delete));
        await subscriptionEvent.Publish(Update("d.mbnd", UpdateType.Add, subscription: shown with { ShowOnStartPage = false }));
        await subscriptionEvent.Publish(Update("e.mbnd", UpdateType.Add));

        // The later update comes first. NewNotificationsEvent carried true twice, once for each
        // update that was kept.
        Assert.Equal(["e.mbnd", "a.mbnd"], list.Items.Select(i => i.Path.FileName));
        Assert.Equal(2, notified);
    }
}
