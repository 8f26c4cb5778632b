using System.Threading.Tasks;
using ZallaRen.Communication.Download;
using System.Threading;
using System.Xml.Linq;
using System.Xml.XPath;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// An interface to allow download of data (e.g. filenames or Xml files) and
    /// deserialization from a stream into a required object
    /// </summary>
    public interface IDownloadAndDeserialize
    {

		/// <summary>
		/// Downloads a single item - allowing an inform the server of the nature of
		/// the data that is needed.
		/// </summary>
		/// <param name="item">The item is the first part of the URL to actually
		/// acquire the required item, and is also considered the first part of the
		/// cache key.</param>
		/// <param name="uploadData">The uploadData contains additional information
		/// for the server about the nature of the data required. This additional
		/// information is cached along with the returned data, and there may be
		/// cache multiple copies of the same item if there are different upload
		/// data available for it.</param>
		/// <param name="itemFilter">The part of the request needed from the server.</param>
		/// <param name="resolverName">Name of the resolver.</param>
		/// <param name="cachePolicyName">The cacheName to use to lookup cache policies.</param>
		/// <param name="cachePreference">the requested cache behaviour for this particular item.</param>	
		/// <param name="cancellationToken">The cancellation token.</param>
		Task<DownloadResult<TResult>> Download<TResult>(string item, XNode uploadData,
			XPathExpression itemFilter, string resolverName, string cachePolicyName, CachePreference cachePreference,
			CancellationToken cancellationToken) where TResult : class;
			

		/// <summary>
		/// Downloads a single item - allowing an inform the server of the nature of
		/// the data that is needed.
		/// </summary>
		/// <param name="item">The item is the first part of the URL to actually
		/// acquire the required item, and is also considered the first part of the
		/// cache key.</param>
		/// <param name="uploadData">The uploadData contains additional information
		/// for the server about the nature of the data required. This additional
		/// information is cached along with the returned data, and there may be
		/// cache multiple copies of the same item if there are different upload
		/// data available for it.</param>
		/// <param name="itemFilter">The part of the request needed from the server.</param>
		/// <param name="resolverName">Name of the resolver.</param>
		/// <param name="cachePolicyName">The cacheName to use to lookup cache policies.</param>
		/// <param name="cachePreference">the requested cache behaviour for this particular item.</param>
		/// <param name="requestContext"><see cref="WebRequestContext"/> to use by underlying connection instead of using default values 
		///  These temporary values are used by background download only to avoid unexpected update when backgroudn download is initated by user</param> 
		/// <param name="cancellationToken">The cancellation token.</param>
		Task<DownloadResult<TResult>> Download<TResult>(string item, XNode uploadData,
			XPathExpression itemFilter, string resolverName, string cachePolicyName, CachePreference cachePreference,
			WebRequestContext requestContext, CancellationToken cancellationToken) where TResult : class;
			
        /// <summary>
        /// Expire all items in the Cache with Specific CachePolicyName.
        /// </summary>
        /// <param name="cachePolicy">CachePolicyName.</param>
        Task ExpireItems(string cachePolicy);        
    }
}
