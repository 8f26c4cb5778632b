using System;
using System.IO;
using System.Net;

namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// Response from the web server.
	/// </summary>
	public interface IWebConnectorResponse : IDisposable
	{
		/// <summary>
		/// Gets the status of the server response
		/// </summary>
		HttpStatusCode StatusCode { get; }

		/// <summary>
		/// Gets the text for any error from the request
		/// </summary>
		string ErrorText { get; }

		/// <summary>
		/// Gets the current session id, maybe null if there is no session
		/// </summary>
		string SessionId { get; }

		/// <summary>
		/// Gets the last modified time, may be null - and this is converted to local time
		/// </summary>
		System.DateTime? LastModified { get; }

		/// <summary>
		/// Gets the response stream, this is a stream that the caller must dispose of
		/// </summary>
		/// <returns>Stream</returns>
		Stream ResponseStream();

		/// <summary>
		/// Returns the serrver certificate thumbprint if available
		/// </summary>
		string CertThumbprint { get; }
	}
}
