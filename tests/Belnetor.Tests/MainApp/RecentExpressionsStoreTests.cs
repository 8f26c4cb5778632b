using Belnetor.MainApp.Modules.RecentExpressions;
using Prism.Events;
using ZallaRen.WpfClient.Modules.MruBrowser;
using Xunit;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// The series and lists just used go to the front of the recent expressions, each once; those
/// deleted from the recent list leave it.
/// </summary>
public class RecentExpressionsStoreTests
{
    [Fact]
    public void KeepsTheUsedExpressionsNewestFirstEachOnceAndDropsTheDeleted()
    {
        var events = new EventAggregator();
        var store = new RecentExpressionsStore(events);

        events.GetEvent<AddRecentExpressionsEvent>().Publish(new[] { "usgdp", "uscpi" });
        events.GetEvent<AddRecentExpressionsEvent>().Publish(new[] { "segdp", "usgdp" });
        Assert.Equal(new[] { "segdp", "usgdp", "uscpi" }, store.Expressions);

        events.GetEvent<DeleteRecentExpressionsEvent>().Publish(new[] { "usgdp" });
        Assert.Equal(new[] { "segdp", "uscpi" }, store.Expressions);
    }
}
