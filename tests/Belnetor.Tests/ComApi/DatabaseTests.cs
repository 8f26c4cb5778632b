using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Belnetor.ComApi;
using Belnetor.Tests.Communication;
using Unity;
using Unity.Lifetime;
using Xunit;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.UsageStatistics;
using ZallaRen.Unity;
using ZallaRen.WindowsClient.OAuth;

namespace Belnetor.Tests.ComApi
{
    /// <summary>
    /// The COM API's Database as the portal's Bootstrapper registers it and signs in (its RunCore),
    /// the main application's saved sign-in in a registry in memory, against the data server
    /// stand-in. The Bootstrapper's own ConfigureContainer needs Windows (its
    /// DefaultAnalyticsConfigurator refuses to be made elsewhere), so the test makes the container
    /// from the registrations that it and its base classes call.
    /// </summary>
    public sealed class DatabaseTests : IClassFixture<DataServerFixture>
    {
        private readonly DataServerFixture m_server;

        public DatabaseTests(DataServerFixture server) => m_server = server;

        [Fact]
        public void The_database_serves_what_the_accounts_roles_grant_and_refuses_the_rest()
        {
            var user = CommunicationRegistrationTests.User(m_server.Url);
            user.Keys["UsageStatistics"] = new() { ["IsActive"] = 0 };
            var container = CommunicationRegistrationTests.CreateContainer(user);
            DefaultCentralDatabaseRegistration.Register(container);
            container.RegisterType<IDatabase, Database>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICalculationEngine, CalculationEngine>(new ContainerControlledLifetimeManager());
            OAuthConnectorConfiguration.RegisterFacadeWebConnector(container);
            using var bootstrapper = new Bootstrapper();
            typeof(UnityBootstrapper).GetProperty("Container")!.SetValue(bootstrapper, container);
            typeof(UnityBootstrapper).GetProperty("Logger", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(bootstrapper, ZallaRen.Common.Logging.NullLogger.Instance);
            typeof(Bootstrapper).GetMethod("RunCore", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(bootstrapper, null);
            var database = container.Resolve<IDatabase>();

            // The data file's "analyst" role, read at sign-in, grants searching and not series.
            var query = database.CreateSearchQuery();
            query.Text = "gdp";
            var hit = Assert.Single(database.Search(query).Entities, e => e.PrimaryName == "usgdp");
            Assert.Equal("Access denied for this license", Assert.Throws<InvalidOperationException>(() => database.FetchOneSeries("usgdp")).Message);

            container.Resolve<IAccountRoleSource>().SetAccountAccess("Test", new HashSet<string> { "ApiEntity" });
            var series = database.FetchOneSeries("usgdp");

            Assert.False(series.IsError);
            Assert.Equal((16, 20953.2), (series.Values.Length, series.Values[0]));
            // Titled by their attributes, as the entity type's title attributes name them.
            var entity = database.FetchOneEntity("usgdp");
            Assert.Equal("United States, Gross domestic product, national currency, bn", entity.Title);
            Assert.Equal(entity.Title, hit.Title);
            Assert.Equal("national currency, bn", entity.Metadata.GetFirstValue("DisplayUnit"));
        }

        /// <summary>A calculation that fails as a whole, as when the data server cannot be reached.</summary>
        private sealed class FailingEngine : ICalculationEngine
        {
            public Task<List<DownloadResult<Series>>> RequestSeries(ISeriesRequest seriesRequest) =>
                Task.FromException<List<DownloadResult<Series>>>(new DownloadException("The server could not be reached"));
        }

        [Fact]
        public void A_failed_calculation_reaches_each_requested_series_instead_of_leaving_it_waiting()
        {
            var roles = new AccountRoleSource();
            roles.SetAccountAccess("Test", new HashSet<string> { "ApiEntity" });
            IDatabase database = new Database(null, null, null, new FailingEngine(), null, null, null, null, null,
                ZallaRen.Common.Logging.NullLogger.Instance, null, null, roles, new NullUsageCounter());
            var request = database.CreateUnifiedSeriesRequest();
            request.AddSeries("usgdp");

            var series = Assert.Single(database.FetchSeries(request));

            // Before, the series waited for ever; now reading it gives the calculation's error.
            var read = Task.Run(() => series.IsError);
            var error = Assert.Throws<AggregateException>(() => read.Wait(TimeSpan.FromSeconds(10)));
            Assert.IsType<DownloadException>(error.Flatten().InnerException);
        }
    }
}
