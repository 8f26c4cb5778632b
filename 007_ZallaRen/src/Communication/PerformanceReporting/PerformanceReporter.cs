using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.PerformanceReporting
{
    /// <summary>
    /// Sends a measurement to the server (PerformanceReport, as JSON): the item measured
    /// (<see cref="WellKnownPerformanceReportingItems"/>) with its values; a duration goes as "t",
    /// in milliseconds.
    /// </summary>
    public sealed class PerformanceReporter : IPerformanceReporter
    {
        private sealed record PerformanceReport(string Item, IDictionary<string, object> Data);

        private readonly IWebConnector m_webConnector;

        public PerformanceReporter(IWebConnector webConnector)
        {
            m_webConnector = webConnector;
        }

        public Task ReportPerformance(string performanceItem, IDictionary<string, object> reportDataItems, CancellationToken cancellationToken) =>
            m_webConnector.CallWithoutResponse("PerformanceReport", JsonRequestData.Post(new PerformanceReport(performanceItem, reportDataItems), JsonSerializerOptions.Web), cancellationToken);

        public Task ReportPerformance(string performanceItem, long elapsedMilliseconds, CancellationToken cancellationToken) =>
            ReportPerformance(performanceItem, new Dictionary<string, object> { ["t"] = elapsedMilliseconds }, cancellationToken);
    }
}
