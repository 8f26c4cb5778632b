/*
 * Supplies a concrete subclass of the shared third-party authentication base that adds no members
 * of its own. The container setup registers it by its own type and maps the token provider, status
 * and external token provider interfaces to it.
 */
using ZallaRen.AccountSettings;
using ZallaRen.Communication.Download;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;
using ZallaRen.Settings2;
using ZallaRen.UsageStatistics;
using System.Net.Http;

namespace ZallaRen.WindowsClient.OAuth
{
    /// <summary>
    /// QuanovelMainAppThirdPartyAuthentication but with no login page
    /// </summary>
    public class QuanovelMainAppThirdPartyAuthenticationSilent : QuanovelMainAppThirdPartyAuthenticationBase
    {
        /// <summary>
        /// All seven dependencies go to the base constructor unchanged and in the same order.
        /// </summary>
        public QuanovelMainAppThirdPartyAuthenticationSilent(IWebConnectorProxySelector webConnectorProxySelector, IAccountInformationHandler accountInformationHandler, ISettingsRepository settingsRepository, IMonotonicClock clock, IUsageCounter usageCounter, IResolver resolver, ILogger logger)
            : base(webConnectorProxySelector, accountInformationHandler, settingsRepository, clock, usageCounter, resolver, logger)
        {

        }
    }
}
