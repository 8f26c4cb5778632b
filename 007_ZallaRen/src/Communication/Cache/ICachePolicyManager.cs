using System.Threading.Tasks;

namespace ZallaRen.Communication.Cache
{
	/// <summary>
	/// This interface defines the properties of a manager to handle Cache Policies, and how to map a name 
	/// (contained in a DownloadItemInformation class) with a Cache Policy
	/// </summary>
    public interface ICachePolicyManager
    {
		/// <summary>
		/// Finds the cache policy and retrieves it. 
		/// This is given as the given cache name (which can be an id), and the cache 
		/// policy they are going to be used with.
		/// </summary>
		/// <param name="cachePolicyName">name of the cache policy</param>
		/// <returns>CachePolicy object</returns>
		CachePolicy FindCachePolicy(string cachePolicyName);

		/// <summary>
		/// Asynchronously finds the cache policy and retrieves it. 
		/// This is given as the given cache name (which can be an id), and the cache 
		/// policy they are going to be used with.
		/// </summary>
		/// <param name="cachePolicyName">name of the cache policy</param>
		/// <returns>CachePolicy object</returns>
		Task<CachePolicy> FindCachePolicyAsync(string cachePolicyName);

	}
}
