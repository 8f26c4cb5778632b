using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// Declares specific connector interface that allow to bypass login check to access login prompt.
    /// <seealso cref="IWebConnectorRequestor"/>
    /// </summary>
    public interface IWebConnectorNoLogin
    {
        /// <summary>
        /// Indicates that no login should be attempted and that the download is only
        /// trying to get to what would be a login prompt. The forwardedFor variable is intended
        /// to be used only from services that need to download data as a different user.
        /// </summary>
        /// <param name="pathAndQuery">The path and query.</param>
        /// <param name="requestData">The request data.</param>
        /// <param name="forwardedFor">The forwarded for.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Task{IWebConnectorResponse}.</returns>
        Task<IWebConnectorResponse> DownloadWithoutLoginAsync(string pathAndQuery, RequestData requestData, string forwardedFor, CancellationToken cancellationToken = default(CancellationToken));
    }
}
