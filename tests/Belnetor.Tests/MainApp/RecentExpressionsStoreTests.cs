using Belnetor.MainApp.Modules.RecentExpressions;
using Belnetor.Tests.Communication;
using Prism.Events;
using Unity;
using ZallaRen.WpfClient.Modules.MruBrowser;
using Xunit;
using ZallaRen.Common;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// The series and lists just used go to the front of the recent expressions, each once; those
/// deleted from the recent list leave it. They are kept in the user's file store on the server.
/// </summary>
public class RecentExpressionsStoreTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public RecentExpressionsStoreTests(DataServerFixture server) => m_server = server;

    [Fact]
    public async Task KeepsTheUsedExpressionsNewestFirstEachOnceAndDropsTheDeleted()
    {
        // As the module registers the store, in a client that stores the documents' settings.
        var client = RecentDocumentsTests.Client(m_server);
        client.RegisterSingleton<RecentExpressionsStore>();
        var events = client.Resolve<IEventAggregator>();
        var store = client.Resolve<RecentExpressionsStore>();

        events.GetEvent<AddRecentExpressionsEvent>().Publish(new[] { "frcpi", "itcpi" });
        events.GetEvent<AddRecentExpressionsEvent>().Publish(new[] { "list:my:baltics", "", "frcpi" });
        events.GetEvent<DeleteRecentExpressionsEvent>().Publish(new[] { "itcpi" });
        Assert.Equal(new[] { "list:my:baltics", "frcpi" }, store.Expressions);

        // After a restart: a new store over the settings loaded from the file store.
        var loaded = await RecentDocumentsTests.LoadedElsewhere(m_server, s => s.RecentlyUsedExpressions.Count == 2 && !s.RecentlyUsedExpressions.ContainsKey("itcpi"));
        var restarted = new RecentExpressionsStore(new EventAggregator(), loaded, client.Resolve<IClock>());
        Assert.Equal(new[] { "list:my:baltics", "frcpi" }, restarted.Expressions);
    }

    private sealed class View : IView<MruBrowserViewModel>
    {
        public MruBrowserViewModel Model { get; set; }
    }

    [Fact]
    public void TheRecentListsMenuAsksWhetherAFavoriteCanBeAddedBeforeItHasASelection()
    {
        // As RecentExpressionsModule registers the list: its context menu asks the commands with
        // the selection, which is null until the menu is placed.
        var client = RecentDocumentsTests.Client(m_server);
        client.RegisterSingleton<RecentExpressionsStore>();
        var recent = new MruBrowserViewModel(new View(), client.Resolve<RecentExpressionsStore>(), null, null, null, null, null, null, null,
            new ReferencedDocumentProviderViewModel(), null, new AddSeriesWithRevisionsProviderViewModel(), null, client.Resolve<IEventAggregator>(),
            null, null, null, null, null, null, null);

        Assert.False(recent.AddFavoriteCommand.CanExecute(null));
    }
}
