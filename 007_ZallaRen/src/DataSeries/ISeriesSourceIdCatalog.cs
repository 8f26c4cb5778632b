/*
 * Loads provider source ids for item requests in a calculation context, returning one task per
 * result so each can be awaited separately, with cancellation.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    public interface ISeriesSourceIdCatalog
    {
        IEnumerable<Task<DownloadResult<ProviderSourceIdResult>>> LoadSeriesSourceIds(IEnumerable<ItemRequest> names, CalculationContext calculationContext,
                CancellationToken cancellationToken);
    }
}
