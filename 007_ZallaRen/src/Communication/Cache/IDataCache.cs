using System;
using System.IO;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Cache
{
	/// <summary>
	/// Represents the core data cache operations.
	/// </summary>
	public interface IDataCache
	{
		/// <summary>
		/// Loads an object from the cache.
		/// </summary>
		/// <param name="itemInformation">Key and access information for the cached data.</param>
		/// <param name="createObjectFromStream">Function to create object from serialized bytes.</param>
		/// <param name="cacheAction">Cache action to take (normal lookup or no for instance).</param>
		/// <param name="cacheCutoff">Cut off date for whether to use a particular item or not.</param>
		object LoadFromCache(DownloadItemInformation itemInformation, Func<Stream, object> createObjectFromStream, LoadCacheAction cacheAction, DateTime? cacheCutoff);

		/// <summary>
		/// Stores an object in the data cache.
		/// </summary>
		/// <param name="item">Downloaded item that was used to load data from.</param>
		/// <param name="itemInformation">Key and access information for the cached data.</param>
		/// <param name="data">The data to be stored.</param>
		/// <param name="writeDataToStream">This functionality should make it possible to define how to write to the stream, if this parameter is null, the data will be written to the file stream as it is (in binary format)</param>
		void StoreInCache(object item, DownloadItemInformation itemInformation, object data, Action<DownloadItemInformation, object, Stream> writeDataToStream);

		/// <summary>
		/// Finds previously stored object and updates its write time due to actual server says data request was not changed (not modified response)
		/// </summary>
		/// <param name="itemInformation">Key and access information for the cached data.</param>
		void UpdateNotModified(DownloadItemInformation itemInformation);

		/// <summary>
		/// Clears all the done downloads from the cache.
		/// </summary>
		void ClearCache();

		/// <summary>
		/// Scavenges the cache to remove old entries
		/// </summary>
		Task ScavengeCache();

		/// <summary>
		/// Determines whether there is a cached download matching the argument, and removes or otherwise invalidates
		/// it if such exists.
		/// </summary>
		/// <param name="itemInformation">the key to the cached download</param>
		/// <returns><c>true</c> when the cached download was found and expired; <c>false</c> otherwise</returns>
		bool ExpireItem(DownloadItemInformation itemInformation);

		/// <summary>
		/// Asynchronously expires the downloads that are token by a cache policy name.
		/// </summary>
		/// <param name="cachePolicy">the cache policy name</param>
		/// <returns>awaitable</returns>
		Task ExpireItems(string cachePolicy);
	}
}
