using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Loads entities from a catalog (universe).
    /// </summary>
    public interface IEntityCatalog
    {
        /// <summary>
        /// Loads the specified entities in parallel.
        /// Invalid/non-existing entities are ignored.
        /// </summary>
        IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken);
    }
}
