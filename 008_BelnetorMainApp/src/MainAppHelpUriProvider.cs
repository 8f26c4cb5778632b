/*
 * Builds help page URIs from a configured base URL format.
 */
using System.Globalization;
using ZallaRen;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.MainApp;

public sealed class MainAppHelpUriProvider : IHelpUriProvider
{
    private const string MainAppHelpSubfolder = "mainapp";
    private readonly IApplicationInformation m_applicationInformation;
    private readonly IServerUrlConfiguration m_configuration;

    public MainAppHelpUriProvider(IApplicationInformation applicationInformation, IServerUrlConfiguration configuration)
    {
        m_applicationInformation = applicationInformation;
        m_configuration = configuration;
    }

    public Uri ContentsUri => ConstructUri("content");

    public Uri ConstructUri(string topic)
    {
        // HelpBaseUrl is used as a composite format string, where {0} receives the mainapp
        // subfolder, {1} the client version and {2} the topic. Invariant culture keeps the result
        // independent of the user's locale. ContentsUri passes the topic content.
        return new Uri(string.Format(CultureInfo.InvariantCulture, m_configuration.HelpBaseUrl, MainAppHelpSubfolder, m_applicationInformation.ClientApplicationVersion, topic));
    }
}
