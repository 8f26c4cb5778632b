using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.ComApi;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.Settings2;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.ComApi
{
    // What a script reads from the COM API's wrappers: a failed request as an error, and the
    // metadata with times in local time under the older attribute spelling too.
    public class WrapperTests : IClassFixture<DataServerFixture>
    {
        private readonly DataServerFixture m_server;

        public WrapperTests(DataServerFixture server) => m_server = server;

        [Fact]
        public async Task A_fetched_series_and_a_search_result_are_titled_by_their_attributes_and_show_their_display_unit()
        {
            var user = new MemoryRegistry(SettingsUtilities.UserRegistryName);
            user.Keys[@"Communication\Connector"] = new() { ["UserName"] = "demo", ["Password"] = "demo", ["DefaultServer"] = m_server.Url };
            var container = CommunicationRegistrationTests.CreateContainer(user);
            var (attributes, titles, converter) = (container.Resolve<IDictionaryAttributeCollectionSource>(), container.Resolve<ITitleGenerator>(), new Converter(ZallaRen.Common.Logging.NullLogger.Instance));
            var loaded = (await Task.WhenAll(container.Resolve<IEntityLoader>().DownloadEntitiesAndDeserializeAsync(
                ["usgdp"], WellKnownEntityTypeNames.TimeSeries, false, CachePreference.AvoidCache, CancellationToken.None))).Single().Result();
            var series = (await container.Resolve<IEntityDefinitionCollectionSource>().EntityDefinitionCollectionAsync)["TimeSeries"];
            var found = container.Resolve<ISearchResultLoader>().Search([new SearchQuery { Sets = { new QuerySet(series) { FreeText = "gdp" } } }], CachePreference.AvoidCache).Single().Result();

            // As Database.FetchOneEntity and Database.Search wrap them.
            Belnetor.ComApi.IEntity fetched = new EntityWrapper("usgdp", Task.FromResult(loaded.PrimaryName), Task.FromResult<DownloadException>(null), Task.FromResult(loaded.MetaAttributes), attributes, titles, converter);
            Belnetor.ComApi.IEntity result = new EntityWrapper(found.Single(e => e.PrimaryName == "usgdp"), attributes, titles, converter);

            Assert.Equal("United States, Gross domestic product, national currency, bn", fetched.Title);
            Assert.Equal(fetched.Title, result.Title);
            Assert.Equal("national currency, bn", fetched.Metadata.GetFirstValue("DisplayUnit"));
        }

        [Fact]
        public void FailedEntityReportsItsErrorAndThrowsItOnTitle()
        {
            Belnetor.ComApi.IEntity entity = new EntityWrapper("usgdp", Task.FromResult<string>(null!), Task.FromResult(new DownloadException("not found")), null!, null!, null!, null!);

            Assert.True(entity.IsError);
            Assert.Equal("not found", entity.ErrorMessage);
            Assert.Equal(string.Empty, entity.PrimaryName);
            Assert.Throws<DownloadException>(() => entity.Title);
        }

        [Fact]
        public void MetadataGivesLocalTimesAndEmptyArraysForAbsentNames()
        {
            var stamp = new DateTime(2024, 3, 1, 12, 0, 0, DateTimeKind.Utc);
            IMetadata metadata = new MetadataWrapper(new MetaAttributeCollection(new Dictionary<string, object> { ["RevisionTimeStamp"] = stamp }), null!, null!, null!);

            Assert.Equal(stamp.ToLocalTime(), metadata.GetFirstValue("RevisionTimestamp"));
            Assert.Null(metadata.GetFirstValue("Region"));
            Assert.Empty(metadata.GetValues("Region"));
        }
    }
}
