/*
 * Builds help page URIs by filling a configured base URL format with a fixed subfolder, the client
 * version and the requested topic.
 */
using System;
using System.Globalization;
using ZallaRen;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.Excel.Core
{
    /// <summary>
    ///     Provides help uri's for this application
    /// </summary>
    public class ExcelHelpUriProvider : IHelpUriProvider
    {
        private readonly IApplicationInformation m_applicationInformation;
        private readonly IServerUrlConfiguration m_serverUrlConfiguration;

        public ExcelHelpUriProvider(IApplicationInformation applicationInformation, IServerUrlConfiguration serverUrlConfiguration)
        {
            m_applicationInformation = applicationInformation;
            m_serverUrlConfiguration = serverUrlConfiguration;
        }

        private const string ExcelHelpSubfolder = "excel";

        public Uri ConstructUri(string topic)
        {
            // HelpBaseUrl serves as a composite format string, with {0} for the subfolder, {1} for
            // the version and {2} for the topic; the Uri constructor throws if the result is not a
            // valid absolute URI.
            return new Uri(string.Format(CultureInfo.InvariantCulture, m_serverUrlConfiguration.HelpBaseUrl, ExcelHelpSubfolder, m_applicationInformation.ClientApplicationVersion, topic));
        }
    }
}
