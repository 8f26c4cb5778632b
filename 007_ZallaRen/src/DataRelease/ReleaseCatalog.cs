/*
 * Loads releases by name through the entity catalog. The names become item requests that share one
 * calculation context. Each entity task that comes back is mapped, in the same order, to a task
 * for a release result. That result carries either the download error or the data, with its cache
 * status and last-modified time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.DataSeries;

namespace ZallaRen.DataRelease
{
    /// <summary>
    /// Loads releases as entities from the entity catalog, one task per name in the order given.
    /// </summary>
    public sealed class ReleaseCatalog : IReleaseCatalog
    {
        private readonly IEntityCatalog m_entityCatalog;

        public ReleaseCatalog(IEntityCatalog entityCatalog)
        {
            m_entityCatalog = entityCatalog;
        }

        public IEnumerable<Task<DownloadResult<Release>>> LoadReleasesAsync(IReadOnlyCollection<string> names, bool doNotUseCache, CancellationToken cancellationToken)
        {
            // Only a forced reload sets a cache preference (AvoidCache); otherwise none is given.
            var context = new CalculationContext(doNotUseCache ? CachePreference.AvoidCache : null);
            return m_entityCatalog.LoadEntitiesAsync(names.Select(name => new ItemRequest(new ItemIdentifier(name))), context, cancellationToken)
                .Select(ToRelease);
        }

        private static async Task<DownloadResult<Release>> ToRelease(Task<DownloadResult<IEntity>> entityTask)
        {
            var entity = await entityTask.ConfigureAwait(false);
            // A result with an error carries nothing else. Otherwise the entity data is wrapped in
            // a Release, and its cache status and last-modified time are kept.
            return entity.DownloadError != null
                ? new DownloadResult<Release>(entity.DownloadError)
                : new DownloadResult<Release>(new Release(entity.Data), entity.CacheStatus, entity.LastModified);
        }
    }
}
