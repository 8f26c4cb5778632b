/*
 * Runs the cross-section analysis through the container of a DocumentCalculationTests.Program that
 * is signed in to the DataServerFixture URL. The analysis runs in two ways: inside a whole
 * document calculation, and by calling the resolved analysis directly on inputs built by hand.
 * Each test instance builds and runs its own program in the constructor and disposes it
 * afterwards. Properties sets up a single output operation. Calculate builds three monthly input
 * series, calls announce and then calculate, and flattens the one output series into nullable
 * doubles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.Analytics
{
    // The cross-section analysis as the programs' registrations build it (the analytics
    // bootstrapper's container, the entity dictionary from the stand-in server): one value per date
    // over all input series.
    public class CrossSectionTests : IClassFixture<DataServerFixture>, IDisposable
    {
        /// <summary>
        /// Three monthly periods from January 2020, with the first period at index 0. The
        /// hand-built input series in Calculate also start at index 0, so each of their three
        /// values falls on one of these dates.
        /// </summary>
        private static readonly SeriesCalendar Monthly = new(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 3);

        /// <summary>
        /// The program type from DocumentCalculationTests, so these tests get the same container
        /// registrations and sign-in as the document tests.
        /// </summary>
        private readonly DocumentCalculationTests.Program m_program;

        public CrossSectionTests(DataServerFixture server)
        {
            m_program = new DocumentCalculationTests.Program(server.Url);
            // Run must come before any use of Container or Document; both read the container that
            // the bootstrapper fills.
            m_program.Run();
        }

        /// <summary>
        /// xUnit makes a new instance for every test, so every test disposes its own program.
        /// </summary>
        public void Dispose() => m_program.Dispose();

        private static CrossSectionProperties Properties(CrossSectionFunction function, bool onlyCommon)
        {
            // ExcludeInputChannelsInOutput keeps the input channels out of the result, which
            // leaves only the operation's channel and is why the tests can use Assert.Single.
            // IncludeNewSeriesAutomatically brings in every input channel without listing them.
            // onlyCommon keeps only the dates on which every series has a value.
            var properties = new CrossSectionProperties { IncludeOnlyCommonValues = onlyCommon, IncludeNewSeriesAutomatically = true, ExcludeInputChannelsInOutput = true };
            // The one operation, with channel id "op", gives the single output channel.
            properties.Operations.Operations.Add(new CrossSectionOperation { ChannelId = "op", Function = function, IsNewFormat = true });
            return properties;
        }

        [Fact]
        public async Task A_document_calculates_the_mean_of_its_series_per_date()
        {
            // Three quarterly series from the fixture; the first-date mean is their three first
            // values added and divided by 3.
            var (model, list) = m_program.Document("usgdp", "degdp", "frgdp");
            var crossSection = DataModel.CreateNewAnalysis("CrossSection");
            crossSection.StoreNestedRecord(Properties(CrossSectionFunction.Mean, false), model.Converter);
            // Placed after the series list so that the list's channels are its input.
            model.AddAnalysisAfter(list.Id, [crossSection]);

            await model.CalculateAsync(null, CancellationToken.None);

            var output = Assert.Single(model.GetCalculationResult(crossSection.Id).TimeSeries.ChannelCalculationResults);
            Assert.Null(output.ErrorMessage);
            // One output value per quarter, the same 16 quarters the input series cover.
            Assert.Equal(16, output.Series.Observations.Count);
            Assert.Equal((20953.2 + 3448.2 + 2490.3) / 3, output.Series.Observations.First().Value, 9);
        }

        /// <summary>
        /// Bypasses the document: it builds a CalculationResult as input and hands it straight to
        /// the analysis.
        /// </summary>
        private async Task<double?[]> Calculate(CrossSectionFunction function, bool onlyCommon)
        {
            var container = m_program.Container!;
            var converter = container.Resolve<IConverter>();
            // This fresh id is also the id of the result made below, which ties the result to
            // these properties.
            var analysisProperties = new AnalysisProperties(Guid.NewGuid());
            analysisProperties.StoreNestedRecord(Properties(function, onlyCommon), converter);

            // The input and the result share one calculation state.
            var state = new GlobalCalculationState();
            var input = new CalculationResult(Guid.NewGuid(), state);
            // Made writable before channel results are stored into it.
            input.MakeReadWrite();
            // Per date the values are (1, 3, 8), (2, 4, 6) and (NaN, 6, 10); the NaN in "a" is the
            // missing value.
            foreach (var (id, values) in new[] { ("a", new[] { 1, 2, double.NaN }), ("b", new double[] { 3, 4, 6 }), ("c", new double[] { 8, 6, 10 }) })
            {
                var meta = new MetaAttributeCollection { { "Unit", "%" } }.MakeReadOnly();
                input.TimeSeries.StoreChannelCalculationResult(new ChannelCalculationResult(id, id, id, meta, false)
                {
                    Series = new Series(id, id, new ObservationValueCollection(values.Select(v => new ObservationValue(v)).ToArray(), 0), Monthly, meta),
                });
            }

            // Resolved under the same name that CreateNewAnalysis uses in the document test.
            var analysis = container.Resolve<IAnalysis>("CrossSection");
            var result = new CalculationResult(analysisProperties.Id, state);
            result.MakeReadWrite();
            // The announce step has to succeed before the calculate step; the test requires both
            // to return true.
            Assert.True(await analysis.DoAnnounce(new TestCoordinator(), this, analysisProperties, input, result));
            Assert.True(await analysis.DoCalculate(new TestCoordinator(), this, analysisProperties, input, result));

            var output = Assert.Single(result.AllChannelCalculationResults);
            Assert.Null(output.ErrorMessage);
            var observations = output.Series.Observations;
            // Reads by calendar index from StartIndex. A missing value becomes null, while a date
            // that is left out of the output is simply absent, which is how the Sum case ends up
            // with two entries.
            return Enumerable.Range(observations.StartIndex, observations.Count).Select(i => observations[i].IsMissing ? (double?)null : observations[i].Value).ToArray();
        }

        [Fact]
        public async Task EachDateCombinesTheSeriesValues()
        {
            // A missing value leaves the median of the others.
            Assert.Equal(new double?[] { 3, 4, 8 }, await Calculate(CrossSectionFunction.Median, false));
            // Only dates where every series has a value: the third date drops out.
            Assert.Equal(new double?[] { 12, 12 }, await Calculate(CrossSectionFunction.Sum, true));
        }
    }
}
