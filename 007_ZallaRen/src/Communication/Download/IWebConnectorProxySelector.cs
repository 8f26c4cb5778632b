using System.Net;

namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// Interface for choosing proxy dependng on host name connecting
	/// </summary>
	public interface IWebConnectorProxySelector
	{
		/// <summary>
		/// Gets the Web proxy for this connector
		/// </summary>
		IWebProxy WebProxy { get; }

		/// <summary>
		/// Re initializes the web proxy after an exception has been thrown.
		/// </summary>
		void ReInitializeProxy();
	} 
}
