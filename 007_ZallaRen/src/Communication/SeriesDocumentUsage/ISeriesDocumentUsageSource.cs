/*
 * Supplies the series-usage lookup as a task, adds usage records for more primary names with
 * cancellation, and offers an on-demand refresh.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.SeriesDocumentUsage
{
    public interface ISeriesDocumentUsageSource
    {
        Task<ISeriesDocumentUsage> SeriesDocumentUsage { get; }

        Task AddSeriesDocumentUsage(IEnumerable<string> primaryNames, CancellationToken cancellationToken);

        void UpdateIfNeeded();
    }
}
