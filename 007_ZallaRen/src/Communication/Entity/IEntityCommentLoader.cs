/*
 * Downloads entity comments by name with a cache preference and returns a sequence of tasks, each
 * yielding a download result; the second overload also takes a web request context.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Entity
{
public interface IEntityCommentLoader
{
	IEnumerable<Task<DownloadResult<EntityComment>>> DownloadEntityComments(ICollection<string> names,
		CachePreference cachePreference, CancellationToken cancellationToken);

	IEnumerable<Task<DownloadResult<EntityComment>>> DownloadEntityComments(ICollection<string> names,
		CachePreference cachePreference, WebRequestContext webRequestContext, CancellationToken cancellationToken);
}
}
