/*
 * Downloads series for Excel, either with revisions from the revisions catalog or as plain series
 * wrapped as results without revisions. Unless the caller passes the flag, the choice depends on
 * whether the account has "FeatureRevisions" access. That check is made once, lazily, and cached
 * for the life of the instance.
 */
namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using ZallaRen;
    using ZallaRen.AccountSettings;
    using ZallaRen.Common.Entities;
    using ZallaRen.Communication;
    using ZallaRen.DataSeries;

    public class ExcelSeriesWithRevisionsCatalog : IExcelSeriesWithRevisionsCatalog
    {
        private readonly ISeriesCatalog m_seriesCatalog;
        private readonly ISeriesWithRevisionsCatalog m_seriesWithRevisionsCatalog;
        private readonly IAccountRoleSource m_accountRoleSource;
        /// <summary>
        /// Null until the first download that doesn't pass a flag; after that the cached answer is
        /// used, so later role changes are not seen.
        /// </summary>
        private bool? m_withRevision;

        public ExcelSeriesWithRevisionsCatalog(ISeriesCatalog seriesCatalog, ISeriesWithRevisionsCatalog seriesWithRevisionsCatalog, IAccountRoleSource accountRoleSource)
        {
            m_seriesCatalog = seriesCatalog;
            m_seriesWithRevisionsCatalog = seriesWithRevisionsCatalog;
            m_accountRoleSource = accountRoleSource;
        }

        IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> IExcelSeriesWithRevisionsCatalog.DownloadSeries(IEnumerable<ItemRequest> entities, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            if (!this.m_withRevision.HasValue)
            {
                this.m_withRevision = this.m_accountRoleSource.HasAccess("FeatureRevisions");
            }
            return this.DownloadSeriesWithOrWithoutRevision(entities, this.m_withRevision.Value, calculationContext, cancellationToken);
        }

        /// <summary>
        /// An explicit flag bypasses the cached access check and does not update it.
        /// </summary>
        IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> IExcelSeriesWithRevisionsCatalog.DownloadSeries(IEnumerable<string> entities, bool withRevision, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            return this.DownloadSeriesWithOrWithoutRevision(entities, withRevision, calculationContext, cancellationToken);
        }

        IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> IExcelSeriesWithRevisionsCatalog.DownloadSeries(IEnumerable<string> entities, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            if (!m_withRevision.HasValue)
            {
                m_withRevision = m_accountRoleSource.HasAccess("FeatureRevisions");
            }
            return this.DownloadSeriesWithOrWithoutRevision(entities, this.m_withRevision.Value, calculationContext, cancellationToken);
        }

        /// <summary>
        /// The plain path uses the root context and no cancellation token, ignoring those passed
        /// in; the Select is deferred, so results are wrapped when the caller enumerates them.
        /// </summary>
        private IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> DownloadSeriesWithOrWithoutRevision(IEnumerable<string> entities, bool withRevision, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            if (withRevision)
            {
                return m_seriesWithRevisionsCatalog.LoadSeriesAsync(entities, calculationContext, cancellationToken);
            }
            return m_seriesCatalog.LoadSeriesAsync(entities, CalculationContext.RootInstance, CancellationToken.None).Select(this.WrapOneSeriesAsRevisions);
        }

        /// <summary>
        /// Same choice as the string overload, for item requests.
        /// </summary>
        private IEnumerable<Task<DownloadResult<ISeriesWithRevisions>>> DownloadSeriesWithOrWithoutRevision(IEnumerable<ItemRequest> entities, bool withRevision, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            if (withRevision)
            {
                return m_seriesWithRevisionsCatalog.LoadSeriesAsync(entities, calculationContext, cancellationToken);
            }
            return m_seriesCatalog.LoadSeriesAsync(entities, CalculationContext.RootInstance, CancellationToken.None).Select(this.WrapOneSeriesAsRevisions);
        }

        /// <summary>
        /// A download error becomes an error result; otherwise the series is wrapped with null
        /// revisions, keeping cache status and last-modified time, and marked as not
        /// caching-capable.
        /// </summary>
        private async Task<DownloadResult<ISeriesWithRevisions>> WrapOneSeriesAsRevisions(Task<DownloadResult<Series>> taskSeries)
        {
            var seriesData = await taskSeries.ConfigureAwait(false);
            return seriesData.DownloadError != null
                       ? new DownloadResult<ISeriesWithRevisions>(seriesData.DownloadError)
                       : new DownloadResult<ISeriesWithRevisions>(
                             new SeriesWithRevisions(seriesData.Data, null),
                             seriesData.CacheStatus,
                             lastModified: seriesData.LastModified,
                             isCachingCapable: false);
        }
    }
}
