using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Loads from the catalogs by plain name, as the add-ins and the COM API ask: one result per
    /// name, in the order of the names.
    /// </summary>
    public static class CatalogExtensions
    {
        public static IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsync(this ISeriesCatalog catalog, IEnumerable<string> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            catalog.LoadSeriesAsync(ToRequests(names), calculationContext, cancellationToken);

        /// <summary>
        /// Without a cancellation token, as the RTD server asks.
        /// </summary>
        public static IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsync(this ISeriesCatalog catalog, IEnumerable<string> names, CalculationContext calculationContext) =>
            catalog.LoadSeriesAsync(ToRequests(names), calculationContext, CancellationToken.None);

        public static IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> LoadSeriesAsync(this ISeriesWithRevisionsCatalog catalog, IEnumerable<string> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            catalog.LoadSeriesAsync(ToRequests(names), calculationContext, cancellationToken);

        public static IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(this IEntityCatalog catalog, IEnumerable<string> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            catalog.LoadEntitiesAsync(ToRequests(names), calculationContext, cancellationToken);

        private static IEnumerable<ItemRequest> ToRequests(IEnumerable<string> names) => names.Select(name => new ItemRequest(name)).ToList();
    }
}
