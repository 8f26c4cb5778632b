using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// An interface that handles the detailed communication when a single request is sent to 
	/// a web server.
	/// </summary>
	public interface IWebConnectorRequestor
	{
		/// <summary>
		/// Sends the request asynchronously
		/// </summary>
		Task<IWebConnectorResponse> SendRequestAsync(Uri requestUri,
            string sessionId,
            RequestData requestData,
			SendRequestOptions options,
			HashSet<string> acceptedCertificateThumbnails,
            string forwardedFor, CancellationToken cancellationToken);

		/// <summary>
		/// Gets a value indicating whether client can be retried when the options
		/// GetResponseStream or ExecuteJsonResultQueryAsync thrsows exception when consuming
		/// response from server.
		/// </summary>
		/// <param name="exception"></param>
		/// <returns>True if download to be retried, false if the client is to terminate the connection.</returns>
		bool AllowRetryForStreamError([NotNullWhen(true)] Exception exception);
	}
}
