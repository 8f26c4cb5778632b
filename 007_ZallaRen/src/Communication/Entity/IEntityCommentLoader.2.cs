using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.Entity
{
	/// <summary>
	/// Methods to download entity comments from the server
	/// </summary>
	public interface IEntityCommentLoader
	{
        /// <summary>
        /// Downloads the entity comments from server. Asynchronous operation.
        /// </summary>
        /// <param name="names">The names.</param>
        /// <param name="cachePreference">The cache preference.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>IEnumerable{Task{DownloadResult{EntityComment}}}.</returns>
        IEnumerable<Task<DownloadResult<EntityComment>>> DownloadEntityComments(ICollection<string> names, CachePreference cachePreference, CancellationToken cancellationToken);

        /// <summary>
        /// Downloads the entity comments from server. Asynchronous operation.
        /// </summary>
        /// <param name="names">The names.</param>
        /// <param name="cachePreference">The cache preference.</param>
        /// <param name="webRequestContext">The web request context.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>IEnumerable{Task{DownloadResult{EntityComment}}}.</returns>
		IEnumerable<Task<DownloadResult<EntityComment>>> DownloadEntityComments(ICollection<string> names, CachePreference cachePreference,
			Download.WebRequestContext webRequestContext, CancellationToken cancellationToken);
	}
}
