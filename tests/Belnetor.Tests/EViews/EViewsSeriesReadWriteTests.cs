using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Belnetor.EViews;
using Belnetor.EViews.Infrastructure;
using Belnetor.Tests.Communication;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.AnalyticsProperties.Services;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FrequencyConversion;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Communication;
using Belnetor.Tests.Analytics;
using Unity;
using Xunit;

namespace Belnetor.Tests.EViews
{
    /// <summary>
    /// What QuanovelDatabase hands EViews for ReadObject (the series loader, on the data server
    /// stand-in) and what it makes of a series that EViews writes (the converter the uploader
    /// runs). The database itself waits on a WPF dispatcher and the add-in's bootstrapper.
    /// </summary>
    public sealed class EViewsSeriesReadWriteTests : IClassFixture<DataServerFixture>
    {
        private readonly DataServerFixture m_server;

        public EViewsSeriesReadWriteTests(DataServerFixture server) => m_server = server;

        private sealed class PlainAttributes : IEViewsSeriesAttributeCreator
        {
            public object CreateAttributes(Series series, MetaAttributeCollection releaseMeta, bool includeEnd) => "name=" + series.PrimaryName;
        }

        [Fact]
        public async Task EViews_reads_a_series_by_its_name_in_quotes_or_capitals_and_an_unknown_one_as_nothing()
        {
            var connector = DataServerFixture.CreateConnector(m_server.Configuration());
            var entityLoader = new EntityLoader(connector, new DataCache(new CachePolicyManager(connector, NullLogger.Instance), new Clock()), new Clock(), new ErrorSink(), NullLogger.Instance, null);
            var errors = new CalculationTests.RecordingErrorSink();
            IEViewsSeriesLoader loader = new EViewsSeriesDataLoader(NullLogger.Instance, errors, new PlainAttributes(), new EViewsObservationValueCreator(),
                new SeriesCatalog(entityLoader, new EntityDataToSeriesConverter()), new EntityCatalog(entityLoader), new QuadMonthlyToMonthlyFrequencyConverter(new PulseToHigherFrequencyConverter()));

            var data = await loader.LoadSeries("\"USGDP\"", string.Empty, false);

            var values = (double[])data.Values;
            var ids = (DateTime[])data.Ids;
            Assert.Equal("name=usgdp", data.Attributes);
            Assert.Equal(16, values.Length);
            Assert.Equal((20953.2, 22096.7), (values[0], values[15]));
            Assert.Equal((2020, 2023), (ids[0].Year, ids[15].Year));
            // The server's "Not found" is no error to report.
            Assert.Null(await loader.LoadSeries("nosuchseries", string.Empty, false));
            Assert.Empty(errors.Errors);
        }

        private sealed class Categories : IInHouseCategoryCollector
        {
            public void AddFromMeta(MetaAttributeCollection meta)
            {
            }

            public void Clear()
            {
            }
        }

        private sealed class CentralDatabases : ICentralDatabaseDefinitionCollectionSource
        {
            public ICollection<CentralDatabaseDefinition> Collection { get; } = new List<CentralDatabaseDefinition> { new("1", "Main", "Main database", false) };

            public Task<ICollection<CentralDatabaseDefinition>> LoadDefinitions() => Task.FromResult(Collection);
        }

        [Fact]
        public void A_series_EViews_writes_becomes_a_series_for_its_central_database_that_needs_no_more_data_only_when_complete()
        {
            // The region and unit are read as the server's attribute dictionary and in-house value list give them.
            var container = CommunicationRegistrationTests.CreateContainer(CommunicationRegistrationTests.User(m_server.Url));
            container.RegisterSingleton<ICuratedAttributeValueProvider, CuratedAttributeValueProvider>();
            IEViewsSeriesDataToSeriesConverter converter = new EViewsSeriesDataToSeriesConverter(NullLogger.Instance, new EViewsAttributeResolver(NullLogger.Instance),
                new EViewsValueConverter(NullLogger.Instance, new Converter(NullLogger.Instance)), new EViewsFrequencyConverter(), container.Resolve<EViewsRegionInterpreter>(), new Categories(),
                new CentralDatabaseLocationInterpreter(NullLogger.Instance, new CentralDatabases()), container.Resolve<EViewsAttributeDescriptionInterpreter>());
            string[,] attributes =
            {
                { "freq", "q" }, { "start", "2020-01-01" }, { "description", "GDP,\r\nreal" }, { "convert_hilo", "sum" }, { "convert_lohi", "const_s" },
                { WellKnownCustomEViewsAttributes.QuanovelInHouseDatabase, "mb:main" }, { WellKnownCustomEViewsAttributes.QuanovelRegion, "United States" },
            };

            var result = converter.Convert("GDP", new[] { 1.0, 2, 3 }, attributes);

            var meta = result.Series.MetaAttributes;
            Assert.Equal("mb:Main", result.TargetLocation);
            Assert.Equal((SeriesCalendarFrequency.Quarterly, new DateTime(2020, 1, 1), 3), (result.Series.Calendar.Frequency, result.Series.Calendar.StartDate, result.Series.Observations.Count));
            Assert.Equal(("ih:mb:Main:gdp", "GDP, real", "flow", 3.0, 2.0), (meta.GetFirstValue<string>(WellKnownMetaAttributeSeriesNames.PrimName), meta.GetFirstValue<string>(WellKnownMetaAttributeSeriesNames.Description),
                meta.GetFirstValue<string>(WellKnownMetaAttributeSeriesNames.Class), meta.GetFirstValue<double>(WellKnownMetaAttributeSeriesNames.LastValue), meta.GetFirstValue<double>(WellKnownMetaAttributeSeriesNames.PreviousLastValue)));
            Assert.Equal("US", meta.GetFirstValue<string>(WellKnownMetaAttributeSeriesNames.Region));
            Assert.False(result.HasRequiredMeta);

            attributes = new[,] { { "freq", "q" }, { "start", "2020-01-01" }, { "description", "GDP" }, { WellKnownCustomEViewsAttributes.QuanovelCategory, "National accounts" },
                { WellKnownCustomEViewsAttributes.QuanovelInHouseDatabase, "mb:main" }, { WellKnownCustomEViewsAttributes.QuanovelRegion, "US" } };
            Assert.True(converter.Convert("GDP", new[] { 1.0 }, attributes).HasRequiredMeta);
            var missing = Assert.Throws<COMException>(() => converter.Convert("GDP", new[] { 1.0 }, new[,] { { "start", "2020-01-01" } }));
            Assert.Equal(unchecked((int)0x800407E4), missing.HResult);
        }
    }
}
