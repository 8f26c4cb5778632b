using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Download
{

	/// <summary>
	/// Provides a downloader to download a required data set - the system will either
	/// return cached data, which will be reloaded into the supplied data element
	/// or will download new data and store this in the cache
	/// </summary>
    /// <typeparam name="TResult">the type of dataset that will be returned</typeparam>
    /// <typeparam name="TItem"></typeparam>
    public interface IDownloadController < TResult, TItem > 
                        where TResult : class
                        where TItem : DownloadItemInformation
	{
		/// <summary>
		/// Downloads the specified items - this will return results in the same orer as the
		/// items passed. If there are error with one items or more, the download will report the error
		/// in the download result. If more than one items are specified and there is a package ordering all
		/// the items specified will be difetched in the same package. If there are results 
		/// already cached, the cache is used instead of downloading new data - this is as specified
		/// by the cachePreference.
		/// </summary>
		IEnumerable<DownloadResult<TResult>> Download(IReadOnlyCollection<TItem> items, CachePreference cachePreference);

		/// <summary>
		/// Downloads the specified items - this will return results in the same orer as the
		/// items passed. If there are error with one items or more, the download will report the error
		/// in the download result. If more than one items are specified and there is a package ordering all
		/// the items specified will be difetched in the same package. If there are results 
		/// already cached, the cache is used instead of downloading new data - this is as specified
		/// by the cachePreference.
		/// </summary>
		IEnumerable<Task<DownloadResult<TResult>>> DownloadAsync(IReadOnlyCollection<TItem> items,
			CachePreference cachePreference, CancellationToken cancellationToken);

		/// <summary>
		/// Downloads the specified items - this will return results in the same orer as the
		/// items passed. If there are error with one items or more, the download will report the error
		/// in the download result. If more than one items are specified and there is a package ordering all
		/// the items specified will be difetched in the same package. If there are results 
		/// already cached, the cache is used instead of downloading new data - this is as specified
		/// by the cachePreference.
		/// </summary>
		IEnumerable<Task<DownloadResult<TResult>>> DownloadAsync(IReadOnlyCollection<TItem> items,
			CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);

        /// <summary>
        /// Expire all items in the Cache with Specific CachePolicyName.
        /// </summary>
        /// <param name="cachePolicy">CachePolicyName.</param>
        Task ExpireItems(string cachePolicy);        
    }
}
