using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using Xunit;

namespace Belnetor.Tests.Communication;

/// <summary>
/// Starts the data server stand-in (stubs/DataServer, built through the test project's reference)
/// on a free loopback port for the tests of the client's communication layer.
/// </summary>
public sealed class DataServerFixture : IAsyncLifetime
{
    private Process m_server;

    public string Url { get; private set; }

    public async Task InitializeAsync()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = $"http://127.0.0.1:{port}/";

        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(root.FullName, "stubs", "DataServer")))
        {
            root = root.Parent;
        }
        var dll = new DirectoryInfo(Path.Combine(root.FullName, "stubs", "DataServer", "bin"))
            .GetFiles("DataServer.dll", SearchOption.AllDirectories)
            .OrderByDescending(f => f.LastWriteTimeUtc)
            .First();
        m_server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll.FullName}\" --urls {Url}")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        });
        m_server.OutputDataReceived += (_, _) => { };
        m_server.ErrorDataReceived += (_, _) => { };
        m_server.BeginOutputReadLine();
        m_server.BeginErrorReadLine();

        using var client = new HttpClient();
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                await client.GetAsync(Url + "CachePolicies");
                return;
            }
            catch (HttpRequestException) when (attempt < 100)
            {
                await Task.Delay(100);
            }
        }
    }

    public Task DisposeAsync()
    {
        m_server?.Kill(true);
        m_server?.Dispose();
        return Task.CompletedTask;
    }

    /// <summary>
    /// The connector settings as the settings repository gives them, at this server, retrying
    /// once without delay.
    /// </summary>
    public IConnectorConfiguration Configuration(string userName = "demo", string password = "demo") =>
        new ConnectorConfiguration { DefaultServer = Url, UserName = userName, Password = password, ProxyUsage = ProxyUsage.Bypass, RetryDelay = 0, MaxRetries = 1 };

    /// <summary>
    /// The connector as the programs put it together (OAuthConnectorConfiguration): the facade
    /// over the password and the access-token connectors, choosing by the server's account
    /// information; the account provider here has no token.
    /// </summary>
    public static IWebConnector CreateConnector(IConnectorConfiguration configuration)
    {
        var logger = ZallaRen.Common.Logging.NullLogger.Instance;
        var requestor = new WebConnectorRequestor(() => configuration);
        var webConnector = new WebConnector(() => configuration, requestor, logger);
        return new FacadeWebConnector(webConnector,
            new AccessTokenWebConnector(() => configuration, requestor, new NoTokenProvider(), logger),
            new ZallaRen.AccountSettings.AccountInformationHandler(webConnector, () => configuration));
    }

    /// <summary>
    /// The file loader as the framework puts it together, over the connector and a data cache of
    /// its own.
    /// </summary>
    public static FileLoader CreateFileLoader(IWebConnector connector)
    {
        var cache = new ZallaRen.Communication.Cache.DataCache(new ZallaRen.Communication.Cache.CachePolicyManager(connector, ZallaRen.Common.Logging.NullLogger.Instance), new ZallaRen.Utilities.Clock());
        return new FileLoader(new DownloadAndDeserialize(connector, cache, null!, ZallaRen.Common.Logging.NullLogger.Instance), connector, cache);
    }

    private sealed class NoTokenProvider : ITokenProvider
    {
        public Task<(string authHeader, string sessionId)> FindToken() => Task.FromResult<(string, string)>((null, null));

        public bool InvalidateToken(string token) => false;
    }
}
