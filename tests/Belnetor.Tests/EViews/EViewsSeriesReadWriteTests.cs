/*
 * Runs the EViews add-in's read and write paths against the shared data server fixture. The first
 * test builds the series loader by hand and reads a series by name. The second test builds the
 * converter from a communication container and checks what it makes of EViews attributes. The
 * third test starts a client program, adds the add-in's registrations and uploads a series. It
 * then finds the series in the browse tree and loads it through its provider.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.EViews;
using Belnetor.EViews.Infrastructure;
using Belnetor.EViews.Modules.SeriesUploader;
using Belnetor.Tests.Communication;
using ZallaRen;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.AnalyticsProperties.Services;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FrequencyConversion;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Communication;
using Belnetor.Tests.Analytics;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace Belnetor.Tests.EViews
{
    /// <summary>
    /// What QuanovelDatabase hands EViews for ReadObject (the series loader, on the data server
    /// stand-in) and what it makes of a series that EViews writes (the converter the uploader
    /// runs, the uploader's write to the in-house database of the stand-in). The database itself
    /// waits on a WPF dispatcher and the add-in's bootstrapper.
    /// </summary>
    public sealed class EViewsSeriesReadWriteTests : IClassFixture<DataServerFixture>
    {
        /// <summary>
        /// IClassFixture gives all three tests the same server.
        /// </summary>
        private readonly DataServerFixture m_server;

        public EViewsSeriesReadWriteTests(DataServerFixture server) => m_server = server;

        /// <summary>
        /// Returns only the series name as its attributes, so the test can see which series was
        /// loaded.
        /// </summary>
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
            // Errors go to a recording sink so the test can check that none were reported.
            IEViewsSeriesLoader loader = new EViewsSeriesDataLoader(NullLogger.Instance, errors, new PlainAttributes(), new EViewsObservationValueCreator(),
                new SeriesCatalog(entityLoader, new EntityDataToSeriesConverter()), new EntityCatalog(entityLoader), new QuadMonthlyToMonthlyFrequencyConverter(new PulseToHigherFrequencyConverter()));

            // The name in quotes and capitals still finds the series stored as "usgdp", as the
            // attributes show.
            var data = await loader.LoadSeries("\"USGDP\"", string.Empty, false);

            // Values and Ids are parallel arrays: one date per value.
            var values = (double[])data.Values;
            var ids = (DateTime[])data.Ids;
            Assert.Equal("name=usgdp", data.Attributes);
            Assert.Equal(16, values.Length);
            // The first and last of the 16 values, at dates in 2020 and 2023.
            Assert.Equal((20953.2, 22096.7), (values[0], values[15]));
            Assert.Equal((2020, 2023), (ids[0].Year, ids[15].Year));
            // The server's "Not found" is no error to report.
            Assert.Null(await loader.LoadSeries("nosuchseries", string.Empty, false));
            Assert.Empty(errors.Errors);
        }

        [Fact]
        public void A_series_EViews_writes_becomes_a_series_for_its_central_database_that_needs_no_more_data_only_when_complete()
        {
            // The region and unit are read as the server's attribute dictionary and in-house value list give them.
            var container = CommunicationRegistrationTests.CreateContainer(CommunicationRegistrationTests.User(m_server.Url));
            container.RegisterSingleton<ICuratedAttributeValueProvider, CuratedAttributeValueProvider>();
            DefaultCentralDatabaseRegistration.Register(container);
            IEViewsSeriesDataToSeriesConverter converter = new EViewsSeriesDataToSeriesConverter(NullLogger.Instance, new EViewsAttributeResolver(NullLogger.Instance),
                new EViewsValueConverter(NullLogger.Instance, new Converter(NullLogger.Instance)), new EViewsFrequencyConverter(), container.Resolve<EViewsRegionInterpreter>(), container.Resolve<IInHouseCategoryCollector>(),
                new CentralDatabaseLocationInterpreter(NullLogger.Instance, container.Resolve<ICentralDatabaseDefinitionCollectionSource>()), container.Resolve<EViewsAttributeDescriptionInterpreter>());
            // Attributes come as name and value rows of a two-column array, as EViews passes them.
            string[,] attributes =
            {
                { "freq", "q" }, { "start", "2020-01-01" }, { "description", "GDP,\r\nreal" }, { "convert_hilo", "sum" }, { "convert_lohi", "const_s" },
                { WellKnownCustomEViewsAttributes.QuanovelInHouseDatabase, "mb:main" }, { WellKnownCustomEViewsAttributes.QuanovelRegion, "United States" },
            };

            var result = converter.Convert("GDP", new[] { 1.0, 2, 3 }, attributes);

            var meta = result.Series.MetaAttributes;
            // The location written as "mb:main" comes back as "mb:Main".
            Assert.Equal("mb:Main", result.TargetLocation);
            Assert.Equal((SeriesCalendarFrequency.Quarterly, new DateTime(2020, 1, 1), 3), (result.Series.Calendar.Frequency, result.Series.Calendar.StartDate, result.Series.Observations.Count));
            // The primary name joins "ih", the location and the name in lower case. The line break
            // in the description becomes a space. LastValue and PreviousLastValue are the last two
            // values, 3 and 2.
            Assert.Equal(("ih:mb:Main:gdp", "GDP, real", "flow", 3.0, 2.0), (meta.GetFirstValue<string>(WellKnownMetaAttributeSeriesNames.PrimName), meta.GetFirstValue<string>(WellKnownMetaAttributeSeriesNames.Description),
                meta.GetFirstValue<string>(WellKnownMetaAttributeSeriesNames.Class), meta.GetFirstValue<double>(WellKnownMetaAttributeSeriesNames.LastValue), meta.GetFirstValue<double>(WellKnownMetaAttributeSeriesNames.PreviousLastValue)));
            // "United States" is stored as "US".
            Assert.Equal("US", meta.GetFirstValue<string>(WellKnownMetaAttributeSeriesNames.Region));
            // No category is given, so the series still needs more data.
            Assert.False(result.HasRequiredMeta);

            attributes = new[,] { { "freq", "q" }, { "start", "2020-01-01" }, { "description", "GDP" }, { WellKnownCustomEViewsAttributes.QuanovelCategory, "National accounts" },
                { WellKnownCustomEViewsAttributes.QuanovelInHouseDatabase, "mb:main" }, { WellKnownCustomEViewsAttributes.QuanovelRegion, "US" } };
            // With a category given, the metadata is complete.
            Assert.True(converter.Convert("GDP", new[] { 1.0 }, attributes).HasRequiredMeta);
            // Without freq the conversion fails with a COMException.
            var missing = Assert.Throws<COMException>(() => converter.Convert("GDP", new[] { 1.0 }, new[,] { { "start", "2020-01-01" } }));
            // unchecked is needed because 0x800407E4 is too large for an int constant.
            Assert.Equal(unchecked((int)0x800407E4), missing.HResult);
        }

        [Fact]
        public async Task A_series_EViews_writes_is_stored_in_its_in_house_database_and_read_back_from_there()
        {
            // The client program runs against the fixture's server and is disposed when the test
            // ends.
            using var program = new DocumentCalculationTests.Program(m_server.Url);
            program.Run();
            var container = program.Container!;
            // As the EViews add-in's bootstrapper and its SeriesUploaderModule register them.
            container.RegisterSingleton<ICuratedAttributeValueProvider, CuratedAttributeValueProvider>();
            DefaultEViewsRegistrations.Register(container);
            // Each of these is kept as one instance per container.
            container.RegisterType<IEViewsSeriesDataToSeriesConverter, EViewsSeriesDataToSeriesConverter>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEViewsAttributeResolver, EViewsAttributeResolver>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEViewsValueConverter, EViewsValueConverter>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEViewsRegionInterpreter, EViewsRegionInterpreter>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICentralDatabaseLocationInterpreter, CentralDatabaseLocationInterpreter>(new ContainerControlledLifetimeManager());
            var errors = new CalculationTests.RecordingErrorSink();
            // Its dialog and progress are for a series that lacks data the database needs; this one has all.
            ISeriesUploaderController uploader = new SeriesUploaderController(errors, container.Resolve<ISeriesProvider>("CentralDatabaseSeriesProvider"), container.Resolve<IResolver>(),
                container.Resolve<IEViewsSeriesDataToSeriesConverter>(), null!, container.Resolve<ICentralDatabaseCommunicator>(), null!);
            string[,] attributes =
            {
                { "freq", "q" }, { "start", "2021-01-01" }, { "description", "Revenue" }, { WellKnownCustomEViewsAttributes.QuanovelCategory, "Revenue" },
                { WellKnownCustomEViewsAttributes.QuanovelInHouseDatabase, "mb:main" }, { WellKnownCustomEViewsAttributes.QuanovelRegion, "US" },
            };

            // The upload returns the identifier the series is stored under.
            var id = uploader.Upload("REVENUE", attributes, new[] { 1.5, 2.5, 3.5 }, EViewsEdx.WriteType.WriteOverwrite);

            // Built the same way as the converter's primary name: "ih", the location, then the
            // name in lower case.
            Assert.Equal("ih:mb:Main:revenue", id);
            Assert.Empty(errors.Errors);
            // In My series' tree: in its database, in the folder of its category.
            var providers = container.Resolve<ISeriesProviderManager>();
            // The prefix "mb" gives both the browse side and the series side of the database.
            Assert.True(providers.TryGetBrowseProvider("mb", out var browse));
            Assert.True(providers.TryGetSeriesProvider("mb", out var provider));
            // The "inhouse" tree has one root, under it the database node, then a folder for each
            // category.
            var root = Assert.Single((await browse.LoadTree("inhouse", CachePreference.DownloadIfExpired)).Children);
            var main = (await root.LoadChildren(CachePreference.DownloadIfExpired, null!, CancellationToken.None)).Single(n => n.Title == "Main database");
            var folder = (await main.LoadChildren(CachePreference.DownloadIfExpired, null!, CancellationToken.None)).Single(n => n.Title == "Revenue");
            Assert.Equal(id, Assert.Single(await folder.LoadChildren(CachePreference.DownloadIfExpired, null!, CancellationToken.None)).EntityName);
            // And as a calculation reads it.
            var read = (await Assert.Single(provider.LoadSeriesAsync(new[] { new ItemRequest(new ItemIdentifier(id)) }, CalculationContext.RootInstance, CancellationToken.None))).Result();
            Assert.Equal((SeriesCalendarFrequency.Quarterly, new DateTime(2021, 1, 1)), (read.Calendar.Frequency, read.Calendar.StartDate));
            Assert.Equal(new[] { 1.5, 2.5, 3.5 }, read.Observations.Select(o => o.Value));
            // The category is kept in the "IHCategory" attribute.
            Assert.Equal("Revenue", read.MetaAttributes.GetFirstValue<string>("IHCategory"));
        }
    }
}
