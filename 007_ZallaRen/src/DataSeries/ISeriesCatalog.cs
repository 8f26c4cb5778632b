using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Loads series from a catalog (universe).
    /// </summary>
    public interface ISeriesCatalog
    {
        /// <summary>
        /// Loads the specified series in parallel.
        /// Invalid/non-existing series are ignored.
        /// </summary>
        IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken);
    }
}
