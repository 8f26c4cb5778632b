using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Loads series with revisions from a catalog.
    /// </summary>
    public interface ISeriesWithRevisionsCatalog
    {
        /// <summary>
        /// Loads the specified series in parallel.
        /// Invalid/non-existing series are ignored.
        /// </summary>
        IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> LoadSeriesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken);
    }
}
