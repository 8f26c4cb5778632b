/*
 * Loads series and entities through a client stack built in the constructor. The stack has a
 * connector to DataServerFixture's server, a data cache with its policy manager and an entity
 * loader; on top of it sit SeriesCatalog, EntityCatalog and a holiday regressor provider that
 * reads files through a FileLoader. The fixture is shared by the whole class, so every test reads
 * the same server data, and the expected numbers are that data. Each request yields a result whose
 * Result() returns the loaded object, or whose DownloadError is set when the name is unknown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Tests.Communication;
using ZallaRen;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using Xunit;

namespace Belnetor.Tests.Core;

// Series as the programs load them: SeriesCatalog over the client's entity loader and the stand-in server.
public sealed class SeriesCatalogTests : IClassFixture<DataServerFixture>
{
    private readonly SeriesCatalog m_catalog;

    private readonly EntityCatalog m_entities;

    private readonly HolidayRegressorInformationProvider m_holidays;

    public SeriesCatalogTests(DataServerFixture server)
    {
        // The connector settings come from the fixture, so the client talks to the fixture's
        // server.
        var connector = DataServerFixture.CreateConnector(server.Configuration());
        // One cache serves both the entity loader and the file loader, so both paths share the
        // same cache policy.
        var cache = new DataCache(new CachePolicyManager(connector, NullLogger.Instance), new Clock());
        var loader = new EntityLoader(connector, cache, new Clock(), new ZallaRen.AnalyticsProperties.Services.ErrorSink(), NullLogger.Instance, null);
        m_catalog = new SeriesCatalog(loader, new EntityDataToSeriesConverter());
        m_entities = new EntityCatalog(loader);
        // Holiday data is downloaded as a file rather than as an entity, through
        // DownloadAndDeserialize over the same connector and cache.
        var files = new FileLoader(new DownloadAndDeserialize(connector, cache, null!, NullLogger.Instance), connector, cache);
        m_holidays = new HolidayRegressorInformationProvider(new HolidayRegressorInformationDownloader(files), new ZallaRen.AnalyticsProperties.Services.ErrorSink());
    }

    /// <summary>
    /// With a release, the identifier carries a Revision for it. Without one the revision is null,
    /// and the current values are loaded.
    /// </summary>
    private static ItemRequest Request(string name, int? release = null) => new(new ItemIdentifier(name, release is { } r ? new Revision(r) : null));

    [Fact]
    public async Task SeriesComeWithTheirCalendarAndARevisionGivesThatRelease()
    {
        // All three requests go in one batch. The unknown name fails on its own result without
        // failing the others or WhenAll.
        var results = await Task.WhenAll(m_catalog.LoadSeriesAsync(new[] { Request("usgdp"), Request("usgdp", 1), Request("nosuchseries") }, CalculationContext.RootInstance, CancellationToken.None));

        var head = results[0].Result();
        Assert.Equal(SeriesCalendarFrequency.Quarterly, head.Calendar.Frequency);
        Assert.Equal(16, head.Observations.Count);
        // The first observation's index maps back through the calendar to the series' first
        // quarter.
        Assert.Equal(new DateTime(2020, 1, 1), head.Calendar.GetTimeFromIndex(head.Observations.StartIndex));
        Assert.Equal(20953.2, head.Observations.First().Value);

        var firstRelease = results[1].Result();
        // Release 1 holds 15 observations against the current 16, and its first value differs.
        Assert.Equal(15, firstRelease.Observations.Count);
        Assert.Equal(20871.8, firstRelease.Observations.First().Value);

        Assert.NotNull(results[2].DownloadError);
    }

    [Fact]
    public async Task TheRevisionHistoryEndsWithTheCurrentValues()
    {
        // Casting to ISeriesWithRevisionsCatalog selects the load that returns the revision
        // history, so the result can be cast to SeriesWithRevisions.
        var result = await Assert.Single(((ISeriesWithRevisionsCatalog)m_catalog).LoadSeriesAsync(new[] { Request("usgdp") }, CalculationContext.RootInstance, CancellationToken.None));
        var history = (SeriesWithRevisions)result.Result();

        Assert.True(history.HasRevisions && history.CheckIntegrity());
        // The releases run with the current values last, as the final entry's first value shows.
        var releases = history.GetCompleteHistory(true);
        Assert.Equal(new DateTime(2024, 1, 30, 12, 30, 0), releases[0].Timestamp);
        Assert.Equal(20953.2, releases[^1].Series.Observations.First().Value);
        // GetObservationHistory takes an observation index and returns its value in each release:
        // for the first observation, the release-1 value and then the current one.
        var values = await history.GetObservationHistory(releases[^1].Series.Observations.StartIndex);
        Assert.Equal(new[] { 20871.8, 20953.2 }, values.Select(v => v.Value.Value));
    }

    [Fact]
    public async Task EntitiesOfAnyTypeComeByName()
    {
        var results = await Task.WhenAll(m_entities.LoadEntitiesAsync(new[] { "g7gdp", "usgdp", "nosuchentity" }, CalculationContext.RootInstance));

        // g7gdp comes back as a List entity and usgdp as a TimeSeries, so the entity catalog loads
        // names of any type.
        Assert.Equal(new[] { "List", "TimeSeries" }, results.Take(2).Select(r => r.Result().EntityType));
        Assert.NotNull(results[2].DownloadError);
    }

    [Fact]
    public async Task The_holiday_regressors_of_seasonal_adjustment_name_series_of_the_server()
    {
        // The server is expected to offer exactly one holiday regressor.
        var regressor = Assert.Single(await m_holidays.HolidayRegressors);
        // The regressor's series names are loaded through the series catalog like any other
        // series.
        var series = await Assert.Single(m_catalog.LoadSeriesAsync(regressor.Series.Select(s => new ItemRequest(s)), CalculationContext.RootInstance, CancellationToken.None));

        Assert.Equal(("easter", "Easter (United States)"), (regressor.Id, regressor.Name));
        Assert.Equal(SeriesCalendarFrequency.Monthly, series.Result().Calendar.Frequency);
        Assert.Equal(4.0, series.Result().Observations.Sum(v => v.Value));
    }
}
