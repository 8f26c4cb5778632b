using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Entity
{
/// <summary>
/// Every overload returns a sequence of tasks. Names come either as plain strings or as ItemRequest
/// objects, and two overloads add a WebRequestContext. The summaries note that enumerating the
/// sequence can itself do IO. Materialising it, for example with ToList, on the UI thread can
/// therefore block that thread.
/// </summary>
public interface IEntityLoader
{
	/// <summary>
	/// Requests download of the series, downloads and deserializes them. To avoid IO
	/// operations during deserialization, enumerate the returned <see cref="IEnumerable{T}" />
	/// in a background thread.
	/// </summary>
	IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<string> names,
		string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, CancellationToken cancellationToken);

	/// <summary>
	/// Requests download of the series, downloads and deserializes them. To avoid IO
	/// operations during deserialization, enumerate the returned <see cref="IEnumerable{T}" />
	/// in a background thread.
	/// </summary>
	IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<string> names,
		string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference,
		WebRequestContext requestContext, CancellationToken cancellationToken);

	/// <summary>
	/// Requests download of the series, downloads and deserializes them. To avoid IO
	/// operations during deserialization, enumerate the returned <see cref="IEnumerable{T}" />
	/// in a background thread.
	/// </summary>
	IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<ItemRequest> names,
		string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, CancellationToken cancellationToken);

	/// <summary>
	/// Requests download of the series, downloads and deserializes them. To avoid IO
	/// operations during deserialization, enumerate the returned <see cref="IEnumerable{T}" />
	/// in a background thread.
	/// </summary>
	IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<ItemRequest> names,
		string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference,
		WebRequestContext requestContext, CancellationToken cancellationToken);
}
}
