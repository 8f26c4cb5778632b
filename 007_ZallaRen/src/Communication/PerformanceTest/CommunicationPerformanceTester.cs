namespace ZallaRen.Communication.PerformanceTest
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using ZallaRen.Collections;
    using ZallaRen.Common.Logging;
    using ZallaRen.Communication.Download;
    using ZallaRen.Utilities;

    /// <summary>
    /// Times one request for the service to each of the given servers, one server after the other
    /// so that the requests do not slow each other down. Any answer of the server counts: the time
    /// until it answers is what is measured. A server that cannot be reached fails the test.
    /// </summary>
    public sealed class CommunicationPerformanceTester
    {
        private readonly IList<string> m_servers;
        private readonly IConnectorConfiguration m_configuration;
        private readonly string m_escapedServiceName;
        private readonly IStopwatchFactory m_stopwatchFactory;
        private readonly ILogger m_logger;

        public CommunicationPerformanceTester(IList<string> servers, IConnectorConfiguration configuration, string escapedServiceName,
            IStopwatchFactory stopwatchFactory, ILogger logger, CancellationToken cancellationToken)
        {
            m_servers = servers;
            m_configuration = configuration;
            m_escapedServiceName = escapedServiceName ?? string.Empty;
            m_stopwatchFactory = stopwatchFactory;
            m_logger = logger;
            TestResult = Task.Run(() => Test(cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Each server with the milliseconds its answer took, in the order of the servers.
        /// </summary>
        public Task<IList<Pair<string, long>>> TestResult { get; }

        private async Task<IList<Pair<string, long>>> Test(CancellationToken cancellationToken)
        {
            var result = new List<Pair<string, long>>();
            using var requestor = new WebConnectorRequestor(() => m_configuration);
            foreach (string server in m_servers)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var uri = new Uri(new Uri(server.EndsWith('/') ? server : server + "/"), m_escapedServiceName.TrimStart('/'));
                IStopwatch stopwatch = m_stopwatchFactory.StartNew();
                using (await requestor.SendRequestAsync(uri, null, new RequestData("text/plain"), SendRequestOptions.None, null, null, cancellationToken).ConfigureAwait(false))
                {
                    long elapsed = stopwatch.ElapsedMilliseconds;
                    m_logger.LogInfo($"Server {server} answered in {elapsed} ms");
                    result.Add(Pair.Create(server, elapsed));
                }
            }
            return result;
        }
    }
}
