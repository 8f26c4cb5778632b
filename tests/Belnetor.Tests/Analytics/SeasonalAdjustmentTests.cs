/*
 * Runs an X-13 seasonal adjustment behind a two-series series list and checks that each channel's
 * flow or stock setting reaches the calculation. The per-channel properties are keyed by the
 * series list's channel ids. The calculation only announces, and the settings it used are read
 * back by those same ids.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Tests.Communication;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;

namespace Belnetor.Tests.Analytics;

/// <summary>
/// The X-13 seasonal adjustment under a series list, in a document as the analytics programs make
/// it against the data server stand-in, announced only (the X-13 program itself is not here).
/// </summary>
public sealed class SeasonalAdjustmentTests : IClassFixture<DataServerFixture>, IDisposable
{
    private readonly DocumentCalculationTests.Program m_program;

    public SeasonalAdjustmentTests(DataServerFixture server)
    {
        m_program = new DocumentCalculationTests.Program(server.Url);
        m_program.Run();
    }

    public void Dispose() => m_program.Dispose();

    [Fact]
    public async Task A_series_set_to_flow_is_adjusted_as_a_flow_and_one_set_to_stock_as_a_stock()
    {
        var (model, list) = m_program.Document("usgdp", "degdp");
        var x13 = DataModel.CreateNewAnalysis("SeasonalAdjustmentX13");
        var types = new[] { SeasonalAdjustmentSeriesType.Flow, SeasonalAdjustmentSeriesType.Stock };
        foreach (var (channel, type) in list.Channels.Zip(types))
        {
            // Properties are keyed by the series list's channel id, which ties the X-13 settings
            // of each series to that list's output channels.
            var properties = x13.GetOrCreateChannelProperties(channel.Id);
            properties.StoreRecord(new SeasonalAdjustmentX13ChannelProperties { Method = SeasonalAdjustmentX13Method.X11, SeriesType = type }, model.Converter);
            x13.StoreChannelProperties(properties);
        }
        // Placing it after the list makes the list's output the adjustment's input.
        model.AddAnalysisAfter(list.Id, [x13]);

        await model.CalculateAsync(new CalculationContext { CalculationType = CalculationKind.AnnounceAll }, CancellationToken.None);

        var result = model.GetCalculationResult(x13.Id);
        // The list's channels are read in the same order they were zipped with types, so position
        // 0 is the flow series.
        var used = list.Channels.Select(c => (SeasonalAdjustmentX13ChannelProperties)result!.FindInternalChannelSettings(c.Id).ChannelProperties).ToList();
        // Flow gives IsStockSeries false and Stock gives true.
        Assert.Equal([false, true], used.Select(p => p.IsStockSeries));
    }
}
