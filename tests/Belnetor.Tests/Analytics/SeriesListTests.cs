/*
 * Runs the series list processor over one monthly flow series and checks that the series is
 * converted to a quarterly list frequency. The processor is wired with a fixed attribute
 * dictionary, a TimeSeries definition whose title comes from FullDescription, and catalogs that
 * return nothing. Prepare takes the already resolved series reference, the target frequency and
 * the merge mode, and it is awaited before Process. Results is read only after both calls, and the
 * test expects one error-free result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;

namespace Belnetor.Tests.Analytics
{
    // The series list's processor: the series of a document converted to the list's frequency.
    public class SeriesListTests
    {
        /// <summary>
        /// Attribute dictionary shared by the processor and the title generator. It declares Unit
        /// and Currency with their server ids.
        /// </summary>
        private static readonly TestAttributeSource Attributes = new(DictionaryAttributeCollection.LoadFromXml(XElement.Parse(
            "<dictionary><attribute id='Unit' serverId='1' /><attribute id='Currency' serverId='2' /></dictionary>")));

        /// <summary>
        /// Holds the entity definitions that the test loads. The async property hands back the same
        /// collection, already filled.
        /// </summary>
        private sealed class Definitions : IEntityDefinitionCollectionSource
        {
            public EntityDefinitionCollection EntityDefinitionCollection { get; } = new();

            public Task<EntityDefinitionCollection> EntityDefinitionCollectionAsync => Task.FromResult(EntityDefinitionCollection);
        }

        // Catalogs for what the list does not name here: no exchange rates, so nothing is asked for.
        private sealed class NoCatalog : IEntityCatalog
        {
            /// <summary>
            /// Answers every requested name with a completed task whose result is null, one task
            /// per name. Each request therefore gets an answer that carries no entity.
            /// </summary>
            public System.Collections.Generic.IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(System.Collections.Generic.IEnumerable<ItemRequest> names, CalculationContext calculationContext, System.Threading.CancellationToken cancellationToken) =>
                names.Select(n => Task.FromResult<DownloadResult<IEntity>>(null));
        }

        [Fact]
        public async Task AFlowSeriesIsSummedToTheListFrequency()
        {
            // January to June 2020: 1..6, a flow.
            var monthly = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 6);
            // Class flow marks the series as a flow, which the test expects to be summed.
            // FullDescription is the attribute the TimeSeries title is built from.
            var meta = new MetaAttributeCollection { { "Class", "flow" }, { "Frequency", "monthly" }, { "FullDescription", "Sales" } };
            var series = new Series("sales", "sales", new ObservationValueCollection(Enumerable.Range(1, 6).Select(v => new ObservationValue(v)).ToArray(), 0), monthly, meta.MakeReadOnly());
            // The reference already carries both its entity and its series, so nothing has to come
            // from the catalog, which returns nothing anyway.
            var reference = new EntityReference(null, new ItemIdentifier("sales"), false, false) { Entity = series.ToEntity(), Series = series };

            var definitions = new Definitions();
            // The TimeSeries entity's title is built from the FullDescription attribute.
            definitions.EntityDefinitionCollection.LoadFromXml(XElement.Parse("<entities><entity name='TimeSeries' id='1'><title><attr>FullDescription</attr></title></entity></entities>"));
            var processor = new SeriesListProcessor(new NoCatalog(), null, new ZallaRen.AnalyticsProperties.Services.ErrorSink(), Attributes, new TitleGenerator(definitions, Attributes), new ZallaRen.Translations.DbLanguageAccessor(Language.English));

            // The exchange rate delegate always returns null. Quarterly is the list frequency and
            // AvailableInAny is the merge mode.
            await processor.Prepare(new[] { reference }, new SeriesListInputProperties(), null, (_, _, _, _, _) => Task.FromResult<IExchangeRateInformation>(null),
                                    new ProgressReportTracker(null, null, 100), SeriesCalendarFrequency.Quarterly, SeriesCalendarMergeMode.AvailableInAny, Weekdays.None,
                                    PointInTime.Empty, PointInTime.Empty, CachePreference.DownloadIfExpired);
            await processor.Process(new ProgressReportTracker(null, null, 100), CachePreference.DownloadIfExpired);

            // Q1 = 1 + 2 + 3, Q2 = 4 + 5 + 6.
            var result = Assert.Single(processor.Results);
            Assert.Null(result.Error);
            Assert.Equal(SeriesCalendarFrequency.Quarterly, result.Series.Calendar.Frequency);
            Assert.Equal(new double[] { 6, 15 }, result.Series.Observations.Select(v => v.Value));
            // Six months give two quarters. The first observation sits at the calendar's start
            // index, which maps to 1 January 2020.
            Assert.Equal(new DateTime(2020, 1, 1), result.Series.Calendar.GetTimeFromIndex(result.Series.Observations.StartIndex));
        }
    }
}
