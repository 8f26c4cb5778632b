using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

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

        /// <summary>
        /// By name alone, in the root context (a cached copy serves while it lasts).
        /// </summary>
        public static IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsync(this ISeriesCatalog catalog, IEnumerable<string> names) =>
            catalog.LoadSeriesAsync(ToRequests(names), CalculationContext.RootInstance, CancellationToken.None);

        public static IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsync(this ISeriesCatalog catalog, IEnumerable<string> names, CachePreference cachePreference) =>
            catalog.LoadSeriesAsync(ToRequests(names), new CalculationContext(cachePreference), CancellationToken.None);

        public static IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> LoadSeriesAsync(this ISeriesWithRevisionsCatalog catalog, IEnumerable<string> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            catalog.LoadSeriesAsync(ToRequests(names), calculationContext, cancellationToken);

        public static IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(this IEntityCatalog catalog, IEnumerable<string> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            catalog.LoadEntitiesAsync(ToRequests(names), calculationContext, cancellationToken);

        /// <summary>
        /// By name alone, in the root context (a cached copy serves while it lasts).
        /// </summary>
        public static IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(this IEntityCatalog catalog, IEnumerable<string> names, CancellationToken cancellationToken = default) =>
            catalog.LoadEntitiesAsync(ToRequests(names), CalculationContext.RootInstance, cancellationToken);

        public static IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(this IEntityCatalog catalog, IEnumerable<string> names, CachePreference cachePreference,
            EntityDownloadReason? downloadReason = null, CancellationToken cancellationToken = default) =>
            catalog.LoadEntitiesAsync(ToRequests(names), new CalculationContext(cachePreference, downloadReason), cancellationToken);

        private static IEnumerable<ItemRequest> ToRequests(IEnumerable<string> names) => names.Select(name => new ItemRequest(name)).ToList();
    }
}
