using System.Net;
using System.Net.Http;

namespace ZallaRen.Communication
{
	/// <summary>
	/// HTTP clients for the calls that go past the web connector, through the proxy the user chose
	/// and with the default caching of the system. Each call makes a client that its caller disposes.
	/// </summary>
	public static class HttpClientFactory
	{
		public static HttpClient CacheLevelDefault(IWebProxy? proxy) => CacheLevelDefault(string.Empty, proxy);

		/// <summary>
		/// The name identifies the caller in the user agent.
		/// </summary>
		public static HttpClient CacheLevelDefault(string name, IWebProxy? proxy)
		{
			var handler = new HttpClientHandler
			{
				Proxy = proxy,
				UseProxy = proxy != null,
				DefaultProxyCredentials = CredentialCache.DefaultCredentials,
			};
			var client = new HttpClient(handler, true);
			if (!string.IsNullOrEmpty(name))
				client.DefaultRequestHeaders.UserAgent.ParseAdd($"Belnetor-{name}");
			return client;
		}
	}
}
