/*
 * Tests every server the web connector lists, one at a time, and counts for each how many tests in
 * a row it has failed. A passed test removes the server's count and a failed one adds one, so the
 * count is the length of the current failure run. Asking for unreachable servers first runs a full
 * test round and then reads the counts, while starting server selection runs a round without
 * waiting. These calls share the counts, and every access holds a lock on the dictionary.
 */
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
    /// transient failure. Nothing starts the server selection; it only tests the servers.
    /// </summary>
    public sealed class CommunicationPerformanceController : ICommunicationPerformanceController
    {
        private readonly IWebConnector m_webConnector;
        private readonly Func<IConnectorConfiguration> m_configuration;
        private readonly ISettingsRepository m_settings;
        private readonly IStopwatchFactory m_stopwatchFactory;
        private readonly ILogger m_logger;
        /// <summary>
        /// Servers absent from this map passed their last test.
        /// </summary>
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
            // The round is not awaited; any exception from it goes to IgnoreExceptions with the
            // logger.
            TestServers().IgnoreExceptions(m_logger);
        }

        public async Task<IReadOnlyCollection<string>> GetListOfUnreachableServers(bool includeTransient = false)
        {
            await TestServers().ConfigureAwait(false);
            lock (m_failCount)
            {
                // A count of 2 or more means the last two tests failed, and includeTransient
                // lowers the bar to 1. For example, a server that failed only its last test is
                // listed only with includeTransient.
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

        private async Task TestServers()
        {
            var configuration = m_configuration();
            // The configuration and service name are read once per round and shared by every
            // server's tester.
            var serviceName = (await m_settings.Load<ICommunicationState>().ConfigureAwait(false)).EscapedServiceName;
            foreach (var server in m_webConnector.Servers)
            {
                try
                {
                    // The tester is given only this server, so a failure is charged to it alone.
                    // An exception while awaiting TestResult counts as a failure in the catch
                    // below.
                    var tester = new CommunicationPerformanceTester(new[] { server }, configuration, serviceName, m_stopwatchFactory, m_logger, CancellationToken.None);
                    await tester.TestResult.ConfigureAwait(false);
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
        }
    }
}
