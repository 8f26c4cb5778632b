using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using Unity;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// The entities of the server of any type (series, regions, concepts, ...), by name, through
    /// the entity loader; an unknown name gives its download error. A name with the prefix of a
    /// series provider goes to that provider when the program has a provider manager.
    /// </summary>
    public sealed class EntityCatalog : IEntityCatalog
    {
        private readonly IEntityLoader m_entityLoader;

        public EntityCatalog(IEntityLoader entityLoader)
        {
            m_entityLoader = entityLoader;
        }

        [OptionalDependency]
        public ISeriesProviderManager? Providers { get; set; }

        public IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            SeriesProviderRouting.Route(Providers, names,
                (provider, requests) => provider.LoadEntitiesAsync(requests, calculationContext, cancellationToken),
                requests => m_entityLoader.DownloadEntitiesAndDeserializeAsync(requests, null!, false, calculationContext?.CachePreference ?? CachePreference.DownloadIfExpired, cancellationToken)
                    .Select(ToEntity));

        private static async Task<DownloadResult<IEntity>> ToEntity(Task<DownloadResult<EntityData>> download)
        {
            var result = await download.ConfigureAwait(false);
            return result.DownloadError != null
                ? new DownloadResult<IEntity>(result.DownloadError)
                : new DownloadResult<IEntity>(result.Data, result.CacheStatus, result.LastModified);
        }
    }

    /// <summary>
    /// Sends each name to the series provider of its prefix, and the names without one to the
    /// server, and gives the results in the order of the names.
    /// </summary>
    internal static class SeriesProviderRouting
    {
        public static IEnumerable<Task<T>> Route<T>(ISeriesProviderManager? providers, IEnumerable<ItemRequest> names,
            System.Func<ISeriesProvider, List<ItemRequest>, IEnumerable<Task<T>>> byProvider, System.Func<List<ItemRequest>, IEnumerable<Task<T>>> byServer)
        {
            var requests = names.ToList();
            if (providers == null)
            {
                return byServer(requests).ToList();
            }

            var results = new Task<T>[requests.Count];
            var groups = requests.Select((request, index) => (Request: request, Index: index))
                .GroupBy(x => !string.IsNullOrEmpty(x.Request.Name.Prefix) && providers.TryGetSeriesProvider(x.Request.Name.Prefix, out var provider) ? provider : null);
            foreach (var group in groups)
            {
                var items = group.ToList();
                var groupRequests = items.Select(x => x.Request).ToList();
                var tasks = (group.Key == null ? byServer(groupRequests) : byProvider(group.Key, groupRequests)).ToList();
                for (var i = 0; i < items.Count; i++)
                {
                    results[items[i].Index] = tasks[i];
                }
            }

            return results;
        }
    }

    public static class EntityCatalogExtensions
    {
        /// <summary>
        /// The entities of the names, as the macro types ask for them: without a cancellation token.
        /// </summary>
        public static IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(this IEntityCatalog catalog, IEnumerable<string> names, CalculationContext calculationContext) =>
            catalog.LoadEntitiesAsync(names.Select(name => new ItemRequest(name)), calculationContext, CancellationToken.None);
    }
}
