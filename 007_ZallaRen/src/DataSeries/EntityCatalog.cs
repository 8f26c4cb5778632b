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
    /// The entities of the server of any type (series, regions, concepts, ...), by name, through
    /// the entity loader; an unknown name gives its download error.
    /// </summary>
    public sealed class EntityCatalog : IEntityCatalog
    {
        private readonly IEntityLoader m_entityLoader;

        public EntityCatalog(IEntityLoader entityLoader)
        {
            m_entityLoader = entityLoader;
        }

        public IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            m_entityLoader.DownloadEntitiesAndDeserializeAsync(names, null!, false, calculationContext.CachePreference ?? CachePreference.DownloadIfExpired, cancellationToken)
                .Select(ToEntity);

        private static async Task<DownloadResult<IEntity>> ToEntity(Task<DownloadResult<EntityData>> download)
        {
            var result = await download.ConfigureAwait(false);
            return result.DownloadError != null
                ? new DownloadResult<IEntity>(result.DownloadError)
                : new DownloadResult<IEntity>(result.Data, result.CacheStatus, result.LastModified);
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
