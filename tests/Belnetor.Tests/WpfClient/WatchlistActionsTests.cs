/*
 * Tests the watchlist job from end to end against the data server. WatchlistSource stores items in
 * the user's watchlist. A WatchlistSeriesMetadataLoader reads each monitored series' last revision
 * time from a stub catalog. WatchlistActionsAggregator reads the saved alert actions from a
 * temporary file and, for items revised within their interval, shows a toast and runs programs.
 * Stubs record the toasts and program runs, and the file is deleted on dispose.
 */
using Belnetor.Tests.Communication;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Watchlist;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataRelease;
using ZallaRen.DataSeries;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.Watchlist;
using ZallaRen.WpfClient.Modules.Watchlist.Service;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// The watchlist job: items stored in the user's watchlist on the server, their monitored series'
/// last revision read through the series metadata loader, and the actions aggregator that notifies
/// once for each item whose series were updated within its day interval.
/// </summary>
public sealed class WatchlistActionsTests : IClassFixture<DataServerFixture>, IDisposable
{
    /// <summary>
    /// Looks entities up by primary name; an unknown name gives a result carrying a
    /// DownloadException rather than a null entity, and ToList creates every task once, so
    /// enumerating the result again repeats no lookups.
    /// </summary>
    private sealed class Catalog(params IEntity[] entities) : IEntityCatalog
    {
        public IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            names.Select(n => Task.FromResult(entities.FirstOrDefault(e => e.PrimaryName == n.Name.Name) is { } e
                ? new DownloadResult<IEntity>(e)
                : new DownloadResult<IEntity>(new DownloadException("not found: " + n.Name.Name)))).ToList();
    }

    private sealed class Toasts : IShowToastNotification
    {
        /// <summary>
        /// One entry per Show call, each holding the items of that toast.
        /// </summary>
        public List<IReadOnlyList<IWatchlistItem>> Shown { get; } = new();

        public void Show(IReadOnlyList<IWatchlistItem> items) => Shown.Add(items);
    }

    private sealed class Programs : IExecuteProgramHandler
    {
        /// <summary>
        /// Completed by the first RunPrograms call; continuations run asynchronously, so the
        /// awaiting test doesn't resume inside the aggregator's call.
        /// </summary>
        public TaskCompletionSource First { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);
        public List<IWatchlistItem> Run { get; } = new();

        public Task RunPrograms(IReadOnlyCollection<(WatchlistAlertActions actions, IWatchlistItem item)> actionsList)
        {
            Run.AddRange(actionsList.Select(a => a.item));
            First.TrySetResult();
            return Task.CompletedTask;
        }

        /// <summary>
        /// A single run goes through RunPrograms, so it also records the item and completes First.
        /// </summary>
        public Task RunProgram(WatchlistAlertActions actions, IWatchlistItem item) => RunPrograms(new[] { (actions, item) });
    }

    private readonly StorageRepository m_storage;
    /// <summary>
    /// A unique temporary path for each test instance, so runs never share saved actions; Dispose
    /// deletes it.
    /// </summary>
    private readonly string m_actionsFile = Path.Combine(Path.GetTempPath(), $"watchlist-actions-{Guid.NewGuid():N}.json");

    public WatchlistActionsTests(DataServerFixture server)
    {
        var connector = DataServerFixture.CreateConnector(server.Configuration());
        m_storage = new StorageRepository(new RemoteStorageProvider(connector, new ProviderConfigurationSource(DataServerFixture.CreateFileLoader(connector))));
    }

    public void Dispose() => File.Delete(m_actionsFile);

    private static IEntity Series(string name, DateTime lastRevision) =>
        new BasicEntity(name, "TimeSeries", new MetaAttributeCollection(new Dictionary<string, object> { ["LastRevisionTimeStamp"] = lastRevision }).MakeImmutable());

    [Fact]
    public async Task AnItemWhoseSeriesWasRevisedWithinItsIntervalIsNotifiedOnce()
    {
        // usgdp was revised a day ago, inside the 7-day interval the items are given below; uscpi
        // was revised 20 days ago, outside it.
        var catalog = new Catalog(Series("usgdp", DateTime.Now.AddDays(-1)), Series("uscpi", DateTime.Now.AddDays(-20)));
        var source = new WatchlistSource(m_storage, new WatchlistSeriesMetadataLoader(new ReleaseCatalog(catalog), NullLogger.Instance, catalog), new Clock());
        // The user is expected to have exactly one watchlist.
        var watchlist = (await source.Items.Value).Single();
        var document = new Mri("quanovel://remoteprivatefilestore/private/filestore/GDP.mbnd");
        var revised = await watchlist.AddItem(document, null, new[] { "usgdp" }, "GDP", Array.Empty<ResourceLink>(), true, 7);
        var stale = await watchlist.AddItem(document, null, new[] { "uscpi" }, "CPI", Array.Empty<ResourceLink>(), true, 7);
        var actions = new AlertActionsRepository(m_actionsFile);
        // Both items ask for a toast, but only revised also runs a program; stale should not be
        // notified, because its series falls outside the interval.
        await actions.SaveActions(revised.Id, new WatchlistAlertActions { WindowsNotification = true, ExecuteProgram = true });
        await actions.SaveActions(stale.Id, new WatchlistAlertActions { WindowsNotification = true });

        var toasts = new Toasts();
        var programs = new Programs();
        // A second repository on the same file, so the aggregator reads the actions from disk, not
        // from the instance that saved them.
        var aggregator = new WatchlistActionsAggregator(source, new AlertActionsRepository(m_actionsFile), new ActionsAggregatorSettings(), toasts, programs);
        // The aggregator is expected to check the list on its own after construction; waiting for
        // its first program run lets that pass finish, bounded at 30 seconds.
        await programs.First.Task.WaitAsync(TimeSpan.FromSeconds(30));
        // The list change after that first pass must not notify revised again: one toast with one
        // item and one program run are expected in total.
        await aggregator.HandleListChanged(watchlist);

        Assert.Equal(revised.Id, Assert.Single(Assert.Single(toasts.Shown)).Id);
        Assert.Equal(revised.Id, Assert.Single(programs.Run).Id);
        Assert.Equal(new[] { "usgdp" }, (await watchlist.LoadItemDetails(revised.Id)).MonitoredSeriesNames);
        Assert.Equal(2, (await watchlist.LoadItems(true)).Count);
    }
}
