using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace Belnetor.EViews.Infrastructure
{
    /// <summary>
    /// The single-id overload defaults its download reason to an EViews object read. The batch
    /// overload takes no reason and returns an array of download results.
    /// </summary>
    public interface IEViewsSeriesLoader
    {
        /// <summary>
        /// Loads the specified series from the remote data source.
        /// </summary>
        /// <param name="objectId">The series ID</param>
        /// <param name="destFreqInfo">The destination frequency (based on the current workfile settings).</param>
        /// <param name="includeEnd">Include end observation.</param>
        /// <param name="downloadReason">The reason for this download request.</param>
        Task<IEViewsSeriesData> LoadSeries(string objectId, string destFreqInfo, bool includeEnd, EntityDownloadReason downloadReason = EntityDownloadReason.EViewsObjectRead);

        /// <summary>
        /// Loads the specified series from the remote data source.
        /// </summary>
        /// <param name="objectIds">The series IDs</param>
        /// <param name="destFreqInfo">The destination frequency (based on the current workfile settings).</param>
        /// <param name="includeEnd">Include end observation.</param>
        Task<DownloadResult<IEViewsSeriesData>[]> LoadSeries(string[] objectIds, string destFreqInfo, bool includeEnd);
    }
}
