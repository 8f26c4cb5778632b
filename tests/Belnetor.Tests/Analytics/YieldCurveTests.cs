/*
 * Runs YieldCurveAnalysis the way a document would. Model settings, a latest-value date and
 * per-channel maturities are stored into AnalysisProperties, and the input series are written into
 * a CalculationResult. DoAnnounce and then DoCalculate run against a result that shares the
 * input's global state. The analysis writes two ordinal series, the maturities in years and the
 * rates. It also records in InternalSettings the date it used.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.YieldCurve;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;

namespace Belnetor.Tests.Analytics
{
    // The yield curve analysis as the document runs it: three rate series of 3, 1 and 2 years'
    // maturity; the longest has no value on the last date, so the latest curve is the one of the
    // date before, ordered by maturity: 1.5, 2.5, 4.5 at 1, 2, 3 years.
    public class YieldCurveTests
    {
        /// <summary>
        /// One converter serves every record stored here and the analysis itself.
        /// </summary>
        private static readonly IConverter Converter = new Converter(NullLogger.Instance);

        /// <summary>
        /// Three daily points from 1 January 2024, at indices 0 to 2.
        /// </summary>
        private static readonly SeriesCalendar Daily = new(SeriesCalendarFrequency.Daily, Weekdays.FullWeek, new DateTime(2024, 1, 1), 0, 3);

        [Fact]
        public async Task DrawsTheLatestCurveOrderedByMaturity()
        {
            var curve = new YieldCurveModelSetting { Name = "Curve" };
            var properties = new YieldCurveProperties();
            properties.ModelSettings.Settings.Add(curve);
            var date = new YieldCurveDateDefinition { RepresentsLatestValue = true };
            properties.DateDefinitions.Dates.Add(date);

            var analysisProperties = new AnalysisProperties(Guid.NewGuid());
            var state = new GlobalCalculationState();
            var input = new CalculationResult(Guid.NewGuid(), state);
            // The input is opened for writing before the series are stored into it.
            input.MakeReadWrite();
            // Each tuple holds a channel id, a maturity in years and the daily values. The NaN in
            // a on the last day is what pushes the latest curve back to index 1.
            foreach (var (id, years, values) in new[] { ("a", 3, new[] { 4, 4.5, double.NaN }), ("b", 1, new[] { 1, 1.5, 2 }), ("c", 2, new[] { 2, 2.5, 3 }) })
            {
                curve.SeriesDefinitions.Definitions.Add(new YieldCurveSeriesDefinition { ChannelId = id, IsIncluded = true });
                var channelProperties = analysisProperties.GetOrCreateChannelProperties(id);
                // Automatic periods are off, and the maturity is Count annual periods, giving 3, 1
                // or 2 years, which the x assertion below reads back.
                channelProperties.StoreRecord(new YieldCurveChannelProperties { UseAutomaticPeriodSettings = false, Count = years, Unit = SeriesCalendarFrequency.Annual }, Converter);
                analysisProperties.StoreChannelProperties(channelProperties);
                var meta = new MetaAttributeCollection { { "Unit", "%" } }.MakeReadOnly();
                input.TimeSeries.StoreChannelCalculationResult(new ChannelCalculationResult(id, id, id, meta, false)
                {
                    Series = new Series(id, id, new ObservationValueCollection(values.Select(v => new ObservationValue(v)).ToArray(), 0), Daily, meta),
                });
            }

            // Stored once the loop has added all three channels to the curve's series definitions.
            analysisProperties.StoreNestedRecord(properties, Converter);

            var analysis = new YieldCurveAnalysis(Converter, new NullUsageCounter(), new Definitions());
            // The result uses the analysis id and the same global state as the input.
            var result = new CalculationResult(analysisProperties.Id, state);
            result.MakeReadWrite();
            // Both steps must report success, and DoAnnounce runs first, as it does in a document.
            Assert.True(await analysis.DoAnnounce(new TestCoordinator(), this, analysisProperties, input, result));
            Assert.True(await analysis.DoCalculate(new TestCoordinator(), this, analysisProperties, input, result));

            var outputs = result.OrdinalSeries.ChannelCalculationResults.ToList();
            Assert.Equal(2, outputs.Count);
            Assert.All(outputs, o => Assert.Null(o.ErrorMessage));
            // The first output holds the maturities and the second the rates, in the same order.
            var x = outputs[0].Series.Observations;
            var y = outputs[1].Series.Observations;
            // Maturities are rounded to 10 places before the comparison, so tiny floating-point
            // differences do not fail the test.
            Assert.Equal(new[] { 1.0, 2, 3 }, x.Select(v => Math.Round(v.Value, 10)));
            Assert.Equal(new[] { 1.5, 2.5, 4.5 }, y.Select(v => v.Value));
            // The date used is index 1, which is 2 January 2024, formatted in the current culture.
            Assert.Equal(SeriesCalendarFormatter.FormatPointInTime(System.Globalization.CultureInfo.CurrentCulture, null, Daily, 1),
                ((IYieldCurveOutputData)result.InternalSettings).LatestDateEvaluation);
        }

        /// <summary>
        /// Supplies a TimeSeries definition with an empty title.
        /// </summary>
        private sealed class Definitions : IEntityDefinitionCollectionSource
        {
            public Definitions()
            {
                EntityDefinitionCollection.LoadFromXml(XElement.Parse("<entities><entity name='TimeSeries' id='1'><title/></entity></entities>"));
            }

            public EntityDefinitionCollection EntityDefinitionCollection { get; } = new();

            public Task<EntityDefinitionCollection> EntityDefinitionCollectionAsync => Task.FromResult(EntityDefinitionCollection);
        }
    }
}
