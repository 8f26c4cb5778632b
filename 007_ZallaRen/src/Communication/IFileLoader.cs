using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.XPath;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication
{
	/// <summary>
	/// Downloads files from the server or from cache
	/// </summary>
	public interface IFileLoader
	{
		/// <summary>
		/// Downloads an Xml file.
		/// </summary>
		DownloadResult<XDocument> DownloadXmlFile(string fileId, CachePreference cachePreference, string cachePolicyName);

		/// <summary>
		/// Downloads an Xml file asynchronously.
		/// </summary>
		Task<DownloadResult<XDocument>> DownloadXmlFileAsync(string fileId, CachePreference cachePreference, string cachePolicyName,
			CancellationToken cancellationToken = default);

		/// <summary>
		/// Downloads an Xml file and deserializes the requested part of it.
		/// </summary>
		DownloadResult<T> DownloadXmlFileAndDeserialize<T>(string id, CachePreference cachePreference, XPathExpression partFilter,
			string defaultCachePolicyName) where T : class;

		/// <summary>
		/// Downloads an Xml file asynchronously and deserializes the requested part of it.
		/// </summary>
		Task<DownloadResult<T>> DownloadXmlFileAndDeserializeAsync<T>(string id, CachePreference cachePreference, XPathExpression partFilter,
			string defaultCachePolicyName, WebRequestContext requestContext, CancellationToken cancellationToken) where T : class;

		/// <summary>
		/// Downloads an Xml file asynchronously and deserializes the requested part of it.
		/// </summary>
		Task<DownloadResult<T>> DownloadXmlFileAndDeserializeAsync<T>(string id, CachePreference cachePreference, XPathExpression partFilter,
			string defaultCachePolicyName, CancellationToken cancellationToken) where T : class;

		/// <summary>
		/// Downloads a binary file asynchronously.
		/// </summary>
		Task<DownloadResult<byte[]>> DownloadBinaryFileAsync(string fileId, string expectedMimeType, CachePreference cachePreference,
			string cachePolicyName, CancellationToken cancellationToken);

		/// <summary>
		/// Downloads a Json file asynchronously and deserializes it.
		/// </summary>
		Task<DownloadResult<T>> DownloadJsonFileAndDeserializeAsync<T>(string id, CachePreference cachePreference,
			string defaultCachePolicyName, CancellationToken cancellationToken) where T : class;
	}
}
