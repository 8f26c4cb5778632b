namespace ZallaRen.Communication.PerformanceReporting
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// Provides functionality to report performance data to the server.
    /// </summary>
    public interface IPerformanceReporter
    {
        /// <summary>
        /// Requests to report the performance of the given performance item measurement.
        /// </summary>
        /// <param name="performanceItem">The performance item that was measured.</param>
        /// <param name="reportDataItems">The additional performance items to report.</param>
        /// <param name="cancellationToken">A cancellation token for the async operation.</param>
        Task ReportPerformance(string performanceItem, IDictionary<string, object> reportDataItems, CancellationToken cancellationToken);

        /// <summary>
        /// Requests to report the performance of the given performance item measurement.
        /// </summary>
        /// <param name="performanceItem">The performance item that was measured.</param>
        /// <param name="elapsedMilliseconds">The actual duration.</param>
        /// <param name="cancellationToken">A cancellation token for the async operation.</param>
        Task ReportPerformance(string performanceItem, long elapsedMilliseconds, CancellationToken cancellationToken);
    }
}
