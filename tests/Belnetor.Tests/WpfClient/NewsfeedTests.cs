using Belnetor.Tests.Communication;
using Prism.Events;
using Unity;
using Xunit;
using ZallaRen.WpfClient.Modules.Newsfeed;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// The start page's news: the server's news feed (Atom) read by the downloader that the newsfeed
/// module registers, over the framework's file loader.
/// </summary>
public sealed class NewsfeedTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public NewsfeedTests(DataServerFixture server) => m_server = server;

    [Fact]
    public async Task The_items_of_the_servers_feed_are_shown_newest_first()
    {
        var container = CommunicationRegistrationTests.CreateContainer(CommunicationRegistrationTests.User(m_server.Url));
        container.RegisterType<INewsfeedDownloader, NewsfeedDownloader>();

        // As on the program's one UI thread, the constructor's load, Refresh and the reading of the
        // items go on one at a time.
        var ui = new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler;
        await Task.Factory.StartNew(async () =>
        {
            var news = new NewsfeedViewModel(container.Resolve<INewsfeedDownloader>(), new EventAggregator(), new ZallaRen.AnalyticsProperties.Services.ErrorSink());
            await news.Refresh();

            Assert.Equal(["United States GDP revised", "Consumer prices for December 2023", "Exchange rates against the US dollar"], news.Items.Select(i => i.Title));
        }, CancellationToken.None, TaskCreationOptions.None, ui).Unwrap();
    }
}
