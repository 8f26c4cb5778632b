namespace ZallaRen.Communication.PerformanceTest
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Common.Logging;
    using ZallaRen.Communication.Download;
    using ZallaRen.Settings2;
    using ZallaRen.Utilities;

    /// <summary>
    /// Tests each server that the connector talks to on its own (<see cref="CommunicationPerformanceTester"/>).
    /// A server that failed the last two tests is unreachable; one that failed only the last has a
    /// transient failure. The server selection orders the connector's servers by their answer
    /// times, those that failed last; unless unconditional, only when the connector settings ask
    /// for the server order to be tested.
    /// </summary>
    public sealed class CommunicationPerformanceController : ICommunicationPerformanceController
    {
        private readonly IWebConnector m_webConnector;
        private readonly Func<IConnectorConfiguration> m_configuration;
        private readonly ISettingsRepository m_settings;
        private readonly IStopwatchFactory m_stopwatchFactory;
        private readonly ILogger m_logger;
        private readonly Dictionary<string, int> m_failCount = new();

        public CommunicationPerformanceController(IWebConnector webConnector, Func<IConnectorConfiguration> configuration, ISettingsRepository settings,
            IStopwatchFactory stopwatchFactory, ILogger logger)
        {
            m_webConnector = webConnector;
            m_configuration = configuration;
            m_settings = settings;
            m_stopwatchFactory = stopwatchFactory;
            m_logger = logger;
        }

        public void StartServerSelection(bool unconditional)
        {
            SelectServers(unconditional).IgnoreExceptions(m_logger);
        }

        public async Task<IReadOnlyCollection<string>> GetListOfUnreachableServers(bool includeTransient = false)
        {
            await TestServers().ConfigureAwait(false);
            lock (m_failCount)
            {
                return m_failCount.Where(server => server.Value >= (includeTransient ? 1 : 2)).Select(server => server.Key).ToList();
            }
        }

        public Task ClearListOfUnreachableServers()
        {
            lock (m_failCount)
            {
                m_failCount.Clear();
            }
            return Task.CompletedTask;
        }

        private async Task SelectServers(bool unconditional)
        {
            if (!unconditional && !m_configuration().TestForServerOrder)
            {
                return;
            }
            var times = await TestServers().ConfigureAwait(false);
            m_webConnector.SetServerOrder(m_webConnector.Servers.OrderBy(server => times.TryGetValue(server, out var time) ? time : long.MaxValue).ToList());
        }

        /// <summary>
        /// The answer time of each server that answered, in milliseconds.
        /// </summary>
        private async Task<Dictionary<string, long>> TestServers()
        {
            var configuration = m_configuration();
            var serviceName = (await m_settings.Load<ICommunicationState>().ConfigureAwait(false)).EscapedServiceName;
            var times = new Dictionary<string, long>();
            foreach (var server in m_webConnector.Servers)
            {
                try
                {
                    var tester = new CommunicationPerformanceTester(new[] { server }, configuration, serviceName, m_stopwatchFactory, m_logger, CancellationToken.None);
                    times[server] = (await tester.TestResult.ConfigureAwait(false))[0].Second;
                    lock (m_failCount)
                    {
                        m_failCount.Remove(server);
                    }
                }
                catch (Exception e)
                {
                    m_logger.LogWarning(e, $"Server {server} cannot be reached");
                    lock (m_failCount)
                    {
                        m_failCount[server] = m_failCount.GetValueOrDefault(server) + 1;
                    }
                }
            }
            return times;
        }
    }
}
