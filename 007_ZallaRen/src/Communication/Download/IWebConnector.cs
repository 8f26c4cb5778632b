/*
 * Contract for a connector that downloads from a list of servers. It adds login and logout, retry
 * limits and delays, a maximum query length and a per-type concurrency limit to the no-login
 * connector interface it extends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.Download
{
   public interface IWebConnector : IWebConnectorNoLogin
   {
      IWebConnectorResponse Download(string pathAndQuery, object postData, string acceptedContentType, DateTime? lastModified, WebRequestContext requestContext = null);

      Task<IWebConnectorResponse> DownloadAsync(string pathAndQuery, RequestData requestData, CancellationToken cancellationToken = default);

      Task EnsureLoggedIn();

      int MaxQueryLength { get; }

      int MaxConcurrentPerType { get; }

      IList<string> Servers { get; }

      void SetServerOrder(IEnumerable<string> servers);

      int GetRetryDelay(int retryCount);

      int MaxRetries { get; }

      /// <summary>
      /// NotNullWhen(true) tells the compiler that the exception is not null whenever this returns
      /// true.
      /// </summary>
      bool AllowRetryForStreamError([NotNullWhen(true)] Exception exception);

      Task Logout(WebRequestContext requestContext = null);

      bool AuthenticationCanExpire { get; }
   }
}
