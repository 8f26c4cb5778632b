/*
 * Tests how a series and its revisions become columns of the revision history grid, and how the
 * table's time-range settings respond. Loader builds a title generator from an in-memory entity
 * definition. Gdp builds series that share one id and the same Region and Concept attributes. The
 * first two tests call CreateChannels directly to check column order, headers, decimals and the
 * integrity check. The last two build the view model over a table model, then change the table's
 * Properties and read its suggested row indexes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;
using ZallaRen.WpfClient;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Controls.SeriesGridControl;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel;
using static Belnetor.Tests.MainApp.MyListsTests;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// The revision history table: one column per vintage of the series and one for the series as
/// it stands now, oldest first, each headed by the time of its release.
/// </summary>
public class SeriesRevisionHistoryTableTests
{
    /// <summary>
    /// Both properties return the same collection, so sync and async readers see whatever Loader
    /// loaded into it.
    /// </summary>
    private sealed class Definitions : IEntityDefinitionCollectionSource
    {
        public EntityDefinitionCollection EntityDefinitionCollection { get; } = new();
        public Task<EntityDefinitionCollection> EntityDefinitionCollectionAsync => Task.FromResult(EntityDefinitionCollection);
    }

    /// <summary>
    /// The catalog stays null for tests that only call CreateChannels, and the first test passes
    /// that way. Only the test that loads a series by id through the view model passes one in.
    /// </summary>
    private static SeriesRevisionHistoryTableLoader Loader(ISeriesWithRevisionsCatalog catalog = null)
    {
        var definitions = new Definitions();
        // TimeSeries titles are built from Region then Concept, which is why the first test finds
        // the region in the title.
        definitions.EntityDefinitionCollection.LoadFromXml(XElement.Parse(
            "<entities><entity name='TimeSeries' id='1'><title><attr>Region</attr><attr>Concept</attr></title></entity></entities>"));
        return new SeriesRevisionHistoryTableLoader(catalog!, new TitleGenerator(definitions, new TestAttributeSource(new EmptyDictionaryAttributeCollection())));
    }

    /// <summary>
    /// Every call returns a series whose first observation falls on 1 Jan 2020, with one
    /// observation per value. Gdp(Quarterly, 1.0, 2.0, 3.0) covers three quarters. Id and
    /// attributes never vary, so revisions differ only in frequency and values.
    /// </summary>
    private static Series Gdp(SeriesCalendarFrequency frequency, params double[] values)
    {
        var meta = new MetaAttributeCollection();
        meta.Add("Region", "United States");
        meta.Add("Concept", "GDP");
        return new Series("usgdp", "usgdp", new ObservationValueCollection(values, 0),
            new SeriesCalendar(frequency, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, values.Length), meta.MakeReadOnly());
    }

    /// <summary>
    /// Both times are UTC, and the expected headers convert them with ToLocalTime, so the
    /// assertions hold in any time zone.
    /// </summary>
    private static readonly DateTime First = new(2020, 5, 1, 12, 0, 0, DateTimeKind.Utc);
    private static readonly DateTime Second = new(2020, 8, 1, 12, 0, 0, DateTimeKind.Utc);

    [Fact]
    public async Task EachReleaseIsAColumnInTheOrderOfReleaseHeadedByItsTime()
    {
        // The releases are passed newest first. The loader must sort them by release time and put
        // the current series after them.
        var series = new SeriesWithRevisions(Gdp(SeriesCalendarFrequency.Quarterly, 1.25, 2.5),
            new[] { (Second, Gdp(SeriesCalendarFrequency.Quarterly, 1.5)), (First, Gdp(SeriesCalendarFrequency.Quarterly, 1.0)) });

        var (channels, title) = await Loader().CreateChannels(series, true, true);
        var columns = channels.ToList();

        Assert.Equal(3, columns.Count);
        Assert.Equal(new[] { "0", "1", "2" }, columns.Select(c => c.AnalysisChannelId));
        Assert.Equal(new[] { 0, 1, 2 }, columns.Select(c => c.DisplayIndex));
        Assert.Equal(First.ToLocalTime().ToString("g"), columns[0].Description);
        Assert.Equal(Second.ToLocalTime().ToString("g"), columns[1].Description);
        // Each column's first value traces its source: 1.0 is the First release, 1.5 is the Second
        // release, and 1.25 is the current series.
        Assert.Equal(new[] { 1.0, 1.5, 1.25 }, columns.Select(c => c.Series.Observations[0].Value));
        // Without automatic formatting the decimals show every digit: 1.25 needs two.
        Assert.Equal(2, columns[2].Decimals);
        Assert.Contains("United States", title.CreateCompositeTitleWithoutEmptyUniqueParts());
    }

    [Fact]
    public async Task ASeriesWithoutHistoryOrWithReleasesOfAnotherFrequencyIsRefusedUnlessTheCheckIsSkipped()
    {
        var loader = Loader();
        // A null release list is refused even though the current series itself is valid.
        await Assert.ThrowsAsync<InvalidOperationException>(() => loader.CreateChannels(new SeriesWithRevisions(Gdp(SeriesCalendarFrequency.Quarterly, 1), null), true, false));

        var mixed = new SeriesWithRevisions(Gdp(SeriesCalendarFrequency.Quarterly, 1), new[] { (First, Gdp(SeriesCalendarFrequency.Monthly, 1)) });
        await Assert.ThrowsAsync<InvalidOperationException>(() => loader.CreateChannels(mixed, true, false));
        // With the check skipped, the monthly release is kept, giving two columns: the release and
        // the current series.
        Assert.Equal(2, (await loader.CreateChannels(mixed, true, false, skipIntegrityCheck: true)).Item1.Count());
    }

    /// <summary>
    /// The events ignore handlers and Close does nothing, so the view model can be built without a
    /// window.
    /// </summary>
    private sealed class View : IDialogView<SeriesRevisionHistoryViewModel>
    {
        public SeriesRevisionHistoryViewModel Model { get; set; } = null!;
        public bool? DialogResult { get; set; }
        public event CancelEventHandler? Closing { add { } remove { } }
        public event EventHandler? Closed { add { } remove { } }
        public void Close(bool result) { }
    }

    [Fact]
    public void TheTimeRangeCanBeChangedBeforeAnySeriesIsShown()
    {
        // The table model gets no dependencies. The test shows that changing the range before any
        // series is loaded leaves no suggestion and does not throw.
        var table = new SeriesRevisionHistoryTableModel(null!, null!);
        _ = new SeriesRevisionHistoryViewModel(new View(), null!, null!, table, Loader(), null!);

        table.Properties.StartAtShortest = true;

        Assert.Null(table.SuggestedStartIndex);
    }

    [Fact]
    public void AChangeOfTheTimeRangeSuggestsTheRowsOfTheShownReleases()
    {
        var series = new SeriesWithRevisions(Gdp(SeriesCalendarFrequency.Quarterly, 1.25, 2.5),
            new[] { (First, Gdp(SeriesCalendarFrequency.Quarterly, 1.0, 2.0, 3.0)) });
        // LoadSeriesAsync yields one already-completed download holding the series.
        var catalog = Fake.Of<ISeriesWithRevisionsCatalog>(new()
        {
            ["LoadSeriesAsync"] = _ => new[] { Task.FromResult(new DownloadResult<ISeriesWithRevisions>(series)) },
        });
        // As the progress tracker waits for the load and hands on its result.
        var progress = Fake.Of<IProgressTrackerController>(new()
        {
            ["Await"] = args => args[0].GetType().GetProperty("Result")!.GetValue(args[0]),
        });
        var table = new SeriesRevisionHistoryTableModel(null!, null!);
        var history = new SeriesRevisionHistoryViewModel(new View(), null!, progress, table, Loader(catalog), null!);
        // Initialize loads "usgdp" through the faked catalog and progress tracker, so the table
        // holds two columns before the range changes.
        history.Initialize("usgdp", false);

        table.Properties.EndAtShortest = true;

        // The current series, with two of the first release's three quarters, ends first.
        Assert.Equal(2, table.SuggestedEndIndex);
    }
}
