using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belnetor.Excel;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen.AccountSettings;
using ZallaRen.Communication;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WindowsClient.OAuth;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// The add-in's access checks through the framework's account role source: nothing is granted
    /// until the account's access names arrive, then only those.
    /// </summary>
    public class AccountRoleTests : IClassFixture<DataServerFixture>
    {
        private readonly DataServerFixture m_server;

        public AccountRoleTests(DataServerFixture server) => m_server = server;

        [Fact]
        public void AccessIsRefusedUntilTheAccountsAccessNamesArriveThenOnlyThoseAreGranted()
        {
            var container = new UnityContainer();
            DefaultFrameworkRegistration.Register(container);
            var roles = new AccountRoleSourceFacade(container.Resolve<IAccountRoleSource>());

            Assert.False(roles.HasAccess("FeatureInternalTools"));

            container.Resolve<IAccountRoleSource>().SetAccountAccess("Analyst", new HashSet<string> { "FeatureInternalTools" });

            Assert.True(roles.HasAccess("FeatureInternalTools"));
            Assert.False(roles.HasAccessToAny("FeatureExcelAddIn", "FeaturePublish"));
            Assert.Equal("Analyst", roles.GetProfileTitle());
        }

        /// <summary>
        /// A user who signs in only after Excel started: the sign-in at start finds no user and
        /// grants nothing; once the settings dialog has saved the credentials, the sign-in that the
        /// add-in's next command makes (the role source not being ready) reads the account's roles.
        /// </summary>
        [Fact]
        public async Task A_user_who_signs_in_after_the_start_gets_the_roles_of_the_account()
        {
            var user = new MemoryRegistry(SettingsUtilities.UserRegistryName);
            user.Keys[@"Communication\Connector"] = new() { ["DefaultServer"] = m_server.Url };
            var container = CommunicationRegistrationTests.CreateContainer(user);
            OAuthConnectorConfiguration.RegisterFacadeWebConnector(container);
            var roles = new AccountRoleSourceFacade(container.Resolve<IAccountRoleSource>());
            await Assert.ThrowsAnyAsync<Exception>(() => container.Resolve<AccountVerifier>().VerifyAsync());
            var settings = container.Resolve<ISettingsRepository>();
            var configuration = await settings.Load<IEditableConnectorConfiguration>(LoadOptions.InheritFromDefault);
            (configuration.UserName, configuration.Password) = ("demo", "demo");
            await settings.Save(configuration);

            Assert.False(container.Resolve<IAccountRoleSource>().IsReady);
            await container.Resolve<AccountVerifier>().VerifyAsync();

            Assert.True(roles.HasAccess("FeatureRevisions"));
            Assert.False(roles.HasAccess("FeatureInternalTools"));
        }
    }
}
