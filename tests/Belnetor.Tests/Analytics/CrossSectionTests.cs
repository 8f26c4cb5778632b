using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.Analytics
{
    // The cross-section analysis as the programs' registrations build it (DefaultAnalysisRegistration
    // over the framework's, the entity dictionary from the stand-in server): one value per date over
    // all input series.
    public class CrossSectionTests : IClassFixture<DataServerFixture>
    {
        private static readonly SeriesCalendar Monthly = new(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 3);

        private readonly IUnityContainer m_container;

        public CrossSectionTests(DataServerFixture server)
        {
            m_container = CommunicationRegistrationTests.CreateContainer(CommunicationRegistrationTests.User(server.Url));
            DefaultAnalysisRegistration.Register(m_container);
        }

        private async Task<double?[]> Calculate(CrossSectionFunction function, bool onlyCommon)
        {
            var converter = m_container.Resolve<IConverter>();
            var analysisProperties = new AnalysisProperties(Guid.NewGuid());
            var properties = new CrossSectionProperties { IncludeOnlyCommonValues = onlyCommon, IncludeNewSeriesAutomatically = true, ExcludeInputChannelsInOutput = true };
            properties.Operations.Operations.Add(new CrossSectionOperation { ChannelId = "op", Function = function, IsNewFormat = true });
            analysisProperties.StoreNestedRecord(properties, converter);

            var state = new GlobalCalculationState();
            var input = new CalculationResult(Guid.NewGuid(), state);
            input.MakeReadWrite();
            foreach (var (id, values) in new[] { ("a", new[] { 1, 2, double.NaN }), ("b", new double[] { 3, 4, 6 }), ("c", new double[] { 8, 6, 10 }) })
            {
                var meta = new MetaAttributeCollection { { "Unit", "%" } }.MakeReadOnly();
                input.TimeSeries.StoreChannelCalculationResult(new ChannelCalculationResult(id, id, id, meta, false)
                {
                    Series = new Series(id, id, new ObservationValueCollection(values.Select(v => new ObservationValue(v)).ToArray(), 0), Monthly, meta),
                });
            }

            var analysis = m_container.Resolve<IAnalysis>("CrossSection");
            var result = new CalculationResult(analysisProperties.Id, state);
            result.MakeReadWrite();
            Assert.True(await analysis.DoAnnounce(new TestCoordinator(), this, analysisProperties, input, result));
            Assert.True(await analysis.DoCalculate(new TestCoordinator(), this, analysisProperties, input, result));

            var output = Assert.Single(result.AllChannelCalculationResults);
            Assert.Null(output.ErrorMessage);
            var observations = output.Series.Observations;
            return Enumerable.Range(observations.StartIndex, observations.Count).Select(i => observations[i].IsMissing ? (double?)null : observations[i].Value).ToArray();
        }

        [Fact]
        public async Task EachDateCombinesTheSeriesValues()
        {
            Assert.Equal(new double?[] { 4, 4, 8 }, await Calculate(CrossSectionFunction.Mean, false));
            Assert.Equal(new double?[] { 3, 4, 8 }, await Calculate(CrossSectionFunction.Median, false));
            // Only dates where every series has a value: the third date drops out.
            Assert.Equal(new double?[] { 12, 12 }, await Calculate(CrossSectionFunction.Sum, true));
        }
    }
}
