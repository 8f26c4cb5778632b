using System.Net;
using System.Threading.Tasks;
using Belnetor.Excel;
using Belnetor.Excel.Udf;
using Belnetor.Tests.Communication;
using Unity;
using Unity.Lifetime;
using Xunit;
using ZallaRen;
using ZallaRen.Settings2;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// The QuanoVelContribute worksheet function's message going to the contribution servers of the
    /// "Contribute" setting, in their order, until one answers OK: here the contribution route of the
    /// data server stand-in, which accepts the contribution of a user of its data file.
    /// </summary>
    public sealed class ContributeReporterTests : IClassFixture<DataServerFixture>
    {
        private readonly DataServerFixture m_server;

        public ContributeReporterTests(DataServerFixture server) => m_server = server;

        /// <summary>
        /// The reporter as the Excel add-in's bootstrapper registers it, with its settings, for the
        /// user with the password at the given contribution servers.
        /// </summary>
        private IContributeReporter NewReporter(string password, string serverList)
        {
            var user = CommunicationRegistrationTests.User(m_server.Url);
            user.Keys[@"Communication\Connector"]["Password"] = password;
            user.Keys["Contribute"] = new() { ["ServerList"] = serverList };
            var container = CommunicationRegistrationTests.CreateContainer(user);
            container.Resolve<ISettingsRepository>().RegisterRegistrySetting<IContributeConfiguration, ContributeConfiguration>(true, "Contribute");
            container.RegisterInstance<IApplicationInformation>(new ApplicationInformation(new ContributionFormatterTests.InstalledProduct()));
            container.RegisterType<IContributeReporter, ContributeReporter>(new ContainerControlledLifetimeManager());
            container.RegisterType<IContributionFormatter, ContributionFormatter>();
            return container.Resolve<IContributeReporter>();
        }

        private static ContributeData Data => new ContributeData(new[] { "usgdp" }, new[] { "mb" }, new[] { 1.5 });

        [Fact]
        public async Task The_contribution_goes_to_the_servers_in_turn_until_one_accepts_it()
        {
            // The first server has no contribution route; the second accepts.
            await NewReporter("demo", $"{m_server.Url}NoContribution {m_server.Url}Contribute").SendData(Data);
        }

        [Fact]
        public async Task A_contribution_with_a_wrong_password_is_refused_and_the_caller_gets_the_error()
        {
            await Assert.ThrowsAsync<WebException>(() => NewReporter("wrong", $"{m_server.Url}Contribute").SendData(Data));
        }
    }
}
