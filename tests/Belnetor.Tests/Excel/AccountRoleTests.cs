using System.Collections.Generic;
using Belnetor.Excel;
using Unity;
using Xunit;
using ZallaRen.AccountSettings;
using ZallaRen.Unity;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// The add-in's access checks through the framework's account role source: nothing is granted
    /// until the account's access names arrive, then only those.
    /// </summary>
    public class AccountRoleTests
    {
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
    }
}
