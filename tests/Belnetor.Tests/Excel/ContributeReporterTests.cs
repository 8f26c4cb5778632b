using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Belnetor.Excel;
using Belnetor.Excel.Udf;
using Unity;
using Xunit;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// The QuanoVelContribute worksheet function's message going to the contribution servers of the
    /// "Contribute" setting, in their order, until one answers OK.
    /// </summary>
    public sealed class ContributeReporterTests : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_url;
        private readonly List<(string Path, string Body)> m_received = new();

        public ContributeReporterTests()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            m_url = $"http://127.0.0.1:{((IPEndPoint)socket.LocalEndpoint).Port}/";
            socket.Stop();
            m_listener.Prefixes.Add(m_url);
            m_listener.Start();
            _ = Task.Run(Serve);
        }

        /// <summary>
        /// A server under /ok/ accepts the contribution; any other answers that it did not.
        /// </summary>
        private async Task Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await m_listener.GetContextAsync(); } catch { return; }
                using (var reader = new StreamReader(context.Request.InputStream))
                    lock (m_received) m_received.Add((context.Request.Url.AbsolutePath, reader.ReadToEnd()));
                var answer = System.Text.Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath.StartsWith("/ok/") ? "OK" : "REFUSED");
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        private IContributeReporter NewReporter(string serverList)
        {
            var user = new MemoryRegistry("HKCU");
            var container = new UnityContainer();
            container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.UserRegistryName, user);
            container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.MachineRegistryName, new MemoryRegistry("HKLM"));
            var settings = new SettingsRepository(new UnityContainerAdapter(container), NullLogger.Instance);
            settings.RegisterRegistrySetting<IConnectorConfiguration, ConnectorConfiguration>(true, @"Communication\Connector");
            settings.RegisterRegistrySetting<IContributeConfiguration, ContributeConfiguration>(true, "Contribute");
            user.Keys[@"Communication\Connector"] = new Dictionary<string, object> { { "UserName", "anna" } };
            user.Keys["Contribute"] = new Dictionary<string, object> { { "ServerList", serverList } };

            var requestor = new WebConnectorRequestor(() => new ConnectorConfiguration { ProxyUsage = ProxyUsage.Bypass });
            var formatter = new ContributionFormatter(NullLogger.Instance,
                new ApplicationInformation(new ContributionFormatterTests.InstalledProduct()), new Clock());
            return new ContributeReporter(NullLogger.Instance, settings, requestor, formatter);
        }

        private static ContributeData Data => new ContributeData(new[] { "usgdp" }, new[] { "mb" }, new[] { 1.5 });

        [Fact]
        public async Task The_contribution_goes_to_the_servers_in_turn_until_one_accepts_it()
        {
            await NewReporter($"{m_url}refuse/ {m_url}ok/ {m_url}ok/again/").SendData(Data);

            Assert.Equal(new[] { "/refuse/", "/ok/" }, m_received.ConvertAll(r => r.Path));
            Assert.Contains("anna", m_received[1].Body);
            Assert.Contains("usgdp", m_received[1].Body);
        }

        [Fact]
        public async Task When_the_last_server_refuses_the_caller_gets_the_error()
        {
            await Assert.ThrowsAsync<WebException>(() => NewReporter($"{m_url}refuse/ {m_url}refuse/again/").SendData(Data));

            Assert.Equal(2, m_received.Count);
        }

        public void Dispose() => m_listener.Close();
    }
}
