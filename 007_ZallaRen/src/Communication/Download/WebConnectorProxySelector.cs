using System;
using System.Net;
using System.Net.Http;

namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// The proxy that the connector settings choose, for the requests that do not go through the
	/// web connector (sign-in, event subscriptions): the system's proxy by default, the given
	/// server (with its user name and password, if any), or none. ReInitializeProxy reads the
	/// settings again after they changed.
	/// </summary>
	public sealed class WebConnectorProxySelector : IWebConnectorProxySelector
	{
		private readonly Func<IConnectorConfiguration> m_configuration;
		private Lazy<IWebProxy?> m_proxy;

		public WebConnectorProxySelector(Func<IConnectorConfiguration> configuration)
		{
			m_configuration = configuration;
			m_proxy = new Lazy<IWebProxy?>(CreateProxy);
		}

		public IWebProxy WebProxy => m_proxy.Value!;

		public void ReInitializeProxy() => m_proxy = new Lazy<IWebProxy?>(CreateProxy);

		private IWebProxy? CreateProxy()
		{
			var configuration = m_configuration();
			switch (configuration.ProxyUsage)
			{
				case ProxyUsage.Bypass:
					return null;
				case ProxyUsage.Specified when !string.IsNullOrEmpty(configuration.ProxyServerAddress):
					var proxy = new System.Net.WebProxy(configuration.ProxyServerAddress);
					if (!string.IsNullOrEmpty(configuration.ProxyUserName))
					{
						proxy.Credentials = new NetworkCredential(configuration.ProxyUserName, configuration.ProxyPassword);
					}

					return proxy;
				default:
					return HttpClient.DefaultProxy;
			}
		}
	}
}
