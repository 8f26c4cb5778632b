/*
 * A series source that is set up through Configure and exposes its descriptor. From item requests
 * and a calculation context it loads series, series with revisions, source ids and entities. Every
 * load method returns a sequence of tasks, one per result, so callers can await results separately
 * and cancel them with the token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Provides Data Series
    /// </summary>
    public interface ISeriesProvider
    {
        /// <summary>
        /// Maps an item request to a document name.
        /// </summary>
        string GetDocumentName(ItemRequest request);

        IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken);

        IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> LoadSeriesWithRevisionsAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken);

        IEnumerable<Task<DownloadResult<ProviderSourceIdResult>>> LoadSeriesSourceIds(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken);

        IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsync(IEnumerable<ItemRequest> names, CalculationContext calculationContext, CancellationToken cancellationToken);

        SeriesProviderDescriptor Descriptor { get; }

        void Configure(SeriesProviderDescriptor descriptor);
    }
}
