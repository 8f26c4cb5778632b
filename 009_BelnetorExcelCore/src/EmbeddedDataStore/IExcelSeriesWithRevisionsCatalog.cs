/*
 * Declares downloads of series with their revisions for a calculation context. Each overload takes
 * a cancellation token and returns a sequence of tasks, and each task yields its own download
 * result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Communication;
using ZallaRen.DataSeries;

namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    public interface IExcelSeriesWithRevisionsCatalog
    {
        IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> DownloadSeries(
            IEnumerable<string> entities,
            CalculationContext calculationContext,
            CancellationToken cancellationToken);

        /// <summary>
        /// Accepts ItemRequest objects in place of plain identifier strings.
        /// </summary>
        IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> DownloadSeries(
            IEnumerable<ItemRequest> entities,
            CalculationContext calculationContext,
            CancellationToken cancellationToken);

        /// <summary>
        /// The only overload with an explicit withRevision flag.
        /// </summary>
        IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> DownloadSeries(
            IEnumerable<string> entities,
            bool withRevision,
            CalculationContext calculationContext,
            CancellationToken cancellationToken);
    }
}
