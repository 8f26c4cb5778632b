using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// Download and upload Xml parts
    /// </summary>
    public interface IFileTransactionLoader
    {
        /// <summary>
        /// Downloads or readsfrom cache the data in indicated cache prefernece and deserializes it.
        /// </summary>
        /// <param name="fileId">the id of the file to open</param>
        /// <param name="cachePreference">the cache action</param>
        /// <param name="cancellationToken">cancellation token, may be null</param>
        /// <returns>deserialized data in a download resutl.</returns>
        Task<DownloadResult<XDocument>> Download(string fileId, CachePreference cachePreference, CancellationToken cancellationToken);
        
        /// <summary>
        /// Upload revised version of file.
        /// </summary>
        /// <param name="fileId">Complete file id of file.</param>
        /// <param name="previousVersionTag">The Previous Version tag returned with the last Download.</param>
        /// <param name="transactionXml">Revised version of the file</param>
        /// <returns>Result of call DownloadResult{FileTransactionUploadResult} containing XML response or download error.</returns>
        Task<DownloadResult<FileTransactionUploadResult>> Upload(string fileId, string previousVersionTag, XDocument transactionXml);

        /// <summary>
        /// Determines whether there is a cached download matching the argument, and removes or otherwise invalidates
        /// it if such exists.
        /// </summary>
        /// <param name="fileId">the identifier uniquely referring to a set of data</param>
        void ExpireItem(string fileId);
    }
}
