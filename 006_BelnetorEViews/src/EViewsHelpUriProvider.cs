using System;
using System.Globalization;
using ZallaRen;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.EViews
{
    /// <summary>
    /// Represents an uri provider for the E-Views client.
    /// </summary>
    public sealed class EViewsHelpUriProvider : IHelpUriProvider
    {
        private const string MainAppHelpSubfolder = "eviews";
        private readonly IApplicationInformation m_applicationInformation;
        private readonly IServerUrlConfiguration m_configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="EViewsHelpUriProvider"/> class.
        /// </summary>
        /// <param name="applicationInformation">The application information.</param>
        /// <param name="configuration">The configuration.</param>
        public EViewsHelpUriProvider(IApplicationInformation applicationInformation, IServerUrlConfiguration configuration)
        {
            m_applicationInformation = applicationInformation;
            m_configuration = configuration;
        }

        /// <summary>
        /// Gets the application's content url.
        /// </summary>
        /// <value>The content URI.</value>
        public Uri ContentsUri
        {
            get
            {
                // Each read builds a new Uri from the current configuration, so the contents link
                // always follows the same pattern as topic links.
                return ConstructUri("content");
            }
        }

        /// <summary>
        /// Constructs an uri.
        /// </summary>
        /// <param name="topic">The topic.</param>
        /// <returns>The contructed Uri.</returns>
        public Uri ConstructUri(string topic)
        {
            // HelpBaseUrl is a composite format string: {0} gets the help folder, {1} the client
            // version and {2} the topic. Invariant culture keeps the version text the same on
            // every machine. A malformed pattern makes string.Format throw, and a result that is
            // not an absolute URI makes the Uri constructor throw.
            return
                new Uri(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        m_configuration.HelpBaseUrl,
                        MainAppHelpSubfolder,
                        m_applicationInformation.ClientApplicationVersion,
                        topic));
        }
    }
}
