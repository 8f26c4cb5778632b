using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;

namespace ZallaRen.Providers
{
    /// <summary>
    /// The common part of the series providers: the descriptor that the provider manager
    /// configures them with, the logger, and the ISeriesProvider members, which hand the requests
    /// to the Load…Override methods. A provider without revision history serves its series as
    /// series with revisions that have the series as head and no vintages; a provider without
    /// source ids answers NotFound for each name.
    /// </summary>
    public abstract class SeriesProviderBase : ISeriesProvider
    {
        protected SeriesProviderBase(ILogger logger)
        {
            Logger = logger;
        }

        protected ILogger Logger { get; }

        public SeriesProviderDescriptor Descriptor { get; private set; } = null!;

        /// <summary>
        /// True when the provider serves the revision history of its series itself.
        /// </summary>
        public virtual bool SupportsRevisions => false;

        /// <summary>
        /// The document that a series of this provider is calculated in; null for a series that
        /// is no part of a document.
        /// </summary>
        public virtual string GetDocumentName(ItemRequest request) => null!;

        public virtual void Configure(SeriesProviderDescriptor descriptor)
        {
            Descriptor = descriptor;
        }

        public IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            LoadSeriesAsyncOverride(names.ToList(), calculationContext, cancellationToken);

        public IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> LoadSeriesWithRevisionsAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            LoadSeriesWithRevisionsAsyncOverride(names.ToList(), calculationContext, cancellationToken);

        public IEnumerable<Task<DownloadResult<ProviderSourceIdResult>>> LoadSeriesSourceIds(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            LoadSeriesSourceIdsOverride(names.ToList(), calculationContext, cancellationToken);

        public IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            LoadEntitiesAsyncOverride(names.ToList(), calculationContext, cancellationToken);

        protected abstract IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken);

        protected abstract IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken);

        protected virtual IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> LoadSeriesWithRevisionsAsyncOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            LoadSeriesAsyncOverride(names, calculationContext, cancellationToken).Select(WrapAsRevisions);

        protected virtual IEnumerable<Task<DownloadResult<ProviderSourceIdResult>>> LoadSeriesSourceIdsOverride(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken) =>
            names.Select(_ => Task.FromResult(DownloadResult.Create(ProviderSourceIdResult.NotFound, DownloadItemCacheStatus.None, null, false)));

        private static async Task<DownloadResult<ISeriesWithRevisions>> WrapAsRevisions(Task<DownloadResult<Series>> download)
        {
            var result = await download.ConfigureAwait(false);
            return result.DownloadError != null
                ? new DownloadResult<ISeriesWithRevisions>(result.DownloadError)
                : new DownloadResult<ISeriesWithRevisions>(new SeriesWithRevisions(result.Data, null), result.CacheStatus, result.LastModified, false);
        }
    }
}
