/*
 * Builds the input the correlation analysis reads: two annual five-point channels, where x names y
 * as its correlation partner and y names none. It stores the lag range as nested correlation
 * properties, then announces and calculates the analysis directly with a test coordinator. The
 * tests check the single output channel's values, start index, labels and frequency attribute.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.Correlation;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Correlation;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;

namespace Belnetor.Tests.Analytics
{
    // The correlation analysis as the document runs it: x = 1..5 against y = 2, 4, 5, 4, 5 at the
    // lags -1..1. By hand (Pearson, pairs where both are present):
    //   lag  0: dx = -2,-1,0,1,2, dy = -2,0,1,0,1: 6 / sqrt(10 * 6) = 0.774597;
    //   lag  1: x_t with y_t+1 (x 1..4, y 4,5,4,5): 1 / sqrt(5 * 1) = 0.447214;
    //   lag -1: x_t with y_t-1 (x 2..5, y 2,4,5,4): 3.5 / sqrt(5 * 4.75) = 0.718185.
    // Lags given from 1 down to -1 come out in that order, each labelled with its lag.
    public class CorrelationTests
    {
        private static readonly IConverter Converter = new Converter(NullLogger.Instance);

        private async Task<ChannelCalculationResult> Correlate(int startLag, int endLag)
        {
            var calendar = new SeriesCalendar(SeriesCalendarFrequency.Annual, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 5);
            var analysisProperties = new AnalysisProperties(Guid.NewGuid());
            var state = new GlobalCalculationState();
            var input = new CalculationResult(Guid.NewGuid(), state);
            // Both the input and, later, the result are made read-write before channel results are
            // stored into them.
            input.MakeReadWrite();
            // x points at y and y points at nothing, so only x yields an output channel; this is
            // why the result is checked with Assert.Single.
            foreach (var (id, other, values) in new[] { ("x", "y", new double[] { 1, 2, 3, 4, 5 }), ("y", null, new double[] { 2, 4, 5, 4, 5 }) })
            {
                var channelProperties = analysisProperties.GetOrCreateChannelProperties(id);
                channelProperties.StoreRecord(new CorrelationChannelProperties { CorrelationChannelId = other }, Converter);
                analysisProperties.StoreChannelProperties(channelProperties);
                // One read-only meta collection with Unit "%" is shared by each channel result and
                // its series.
                var meta = new MetaAttributeCollection { { "Unit", "%" } }.MakeReadOnly();
                input.TimeSeries.StoreChannelCalculationResult(new ChannelCalculationResult(id, id, id, meta, false)
                {
                    Series = new Series(id, id, new ObservationValueCollection(values.Select(v => new ObservationValue(v)).ToArray(), 0), calendar, meta),
                });
            }

            // StartLag and EndLag are stored as given, so the second test can pass them in
            // descending order.
            analysisProperties.StoreNestedRecord(new CorrelationProperties { StartLag = startLag, EndLag = endLag }, Converter);

            var analysis = new CorrelationAnalysis(Converter, NullLogger.Instance, new NullUsageCounter(), new RecordFactoryBase(null),
                () => new CorrelationCalculationTask(null!), null!);
            var result = new CalculationResult(analysisProperties.Id, state);
            result.MakeReadWrite();
            // The same result object is first announced and then calculated, and both calls must
            // report success.
            Assert.True(await analysis.DoAnnounce(new TestCoordinator(), this, analysisProperties, input, result));
            Assert.True(await analysis.DoCalculate(new TestCoordinator(), this, analysisProperties, input, result));

            var output = Assert.Single(result.AllChannelCalculationResults);
            Assert.Null(output.ErrorMessage);
            return output;
        }

        [Fact]
        public async Task CorrelatesAChannelWithAnotherAtEachLag()
        {
            var output = await Correlate(-1, 1);

            // The output always starts at index -1, whichever way the lag range is given.
            Assert.Equal(-1, output.Series.Observations.StartIndex);
            // Given in ascending order, each index equals its lag: -1 gives 0.718185, 0 gives
            // 0.774597 and 1 gives 0.447214. So no labels are needed.
            Assert.Equal(new[] { 0.718185, 0.774597, 0.447214 }, output.Series.Observations.Select(v => Math.Round(v.Value, 6)));
            Assert.Null(output.Series.Labels);
            Assert.True(output.MetaAttributes.TryGetFirstString("Frequency", out var frequency));
            // The lag series is tagged with an "ordinal" frequency instead of the input's annual
            // calendar.
            Assert.Equal("ordinal", frequency);
        }

        [Fact]
        public async Task LagsGivenDownwardRunFromTheStartLagWithTheirLabels()
        {
            var output = await Correlate(1, -1);

            Assert.Equal(-1, output.Series.Observations.StartIndex);
            // Given from 1 down to -1, the values run in that order from index -1, so an index no
            // longer equals its lag. The labels carry it instead: -1 is "1", 0 is "0" and 1 is
            // "-1".
            Assert.Equal(new[] { 0.447214, 0.774597, 0.718185 }, output.Series.Observations.Select(v => Math.Round(v.Value, 6)));
            Assert.Equal(new[] { "1", "0", "-1" }, Enumerable.Range(-1, 3).Select(i => output.Series.Labels!.GetFullDescription(i)));
        }
    }
}
