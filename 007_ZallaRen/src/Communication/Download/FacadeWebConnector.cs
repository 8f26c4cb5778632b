/*
 * Picks, once per sign-in, which of two connectors carries the requests, and forwards calls to it.
 * The choice is a cached task started on first use under a lock, so callers arriving together all
 * wait on the same question to the account handler. If that question fails, the cache is cleared
 * so the next call asks again. Logout also clears the cache, and it signs out of the chosen
 * connector only if the choice had finished. Limits, retry policy and the server list come from
 * the password connector, while the server order is set on both connectors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AccountSettings;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// The connector that the programs use: asks the server once how the configured user signs in
    /// and then sends everything through the connector for that way, the password sign-in of
    /// <see cref="WebConnector"/> or the access tokens of <see cref="AccessTokenWebConnector"/>.
    /// Signing out lets the next sign-in ask again.
    /// </summary>
    public sealed class FacadeWebConnector : IWebConnector
    {
        private readonly WebConnector m_webConnector;
        private readonly AccessTokenWebConnector m_accessTokenWebConnector;
        private readonly IAccountInformationHandler m_accountInformationHandler;
        private readonly object m_lock = new object();
        /// <summary>
        /// Null until the first request, and again after sign-out or a failed choice; otherwise it
        /// holds the pending or finished choice that all callers share.
        /// </summary>
        private Task<IWebConnector> m_current;

        public FacadeWebConnector(WebConnector webConnector, AccessTokenWebConnector accessTokenWebConnector, IAccountInformationHandler accountInformationHandler)
        {
            m_webConnector = webConnector;
            m_accessTokenWebConnector = accessTokenWebConnector;
            m_accountInformationHandler = accountInformationHandler;
        }

        private Task<IWebConnector> Current()
        {
            lock (m_lock)
            {
                // Assigning under the lock ensures only one Choose is started; the lock covers
                // only starting the task up to its first await, not waiting for the answer.
                return m_current ??= Choose();
            }
        }

        private async Task<IWebConnector> Choose()
        {
            try
            {
                var (info, _) = await m_accountInformationHandler.GetAccountLoginStatus(CancellationToken.None).ConfigureAwait(false);
                // Only QuanovelLogin selects the password connector; any other status selects the
                // access-token connector.
                return info == AccountLoginStatus.QuanovelLogin ? m_webConnector : m_accessTokenWebConnector;
            }
            catch
            {
                // Clearing the cached task before rethrowing lets the failure reach every caller
                // already waiting on it, while the next call starts a fresh choice.
                lock (m_lock)
                {
                    m_current = null;
                }
                throw;
            }
        }

        public IWebConnectorResponse Download(string pathAndQuery, object postData, string acceptedContentType, DateTime? lastModified, WebRequestContext requestContext = null)
        {
            // The choice is awaited on the thread pool while the caller blocks until it is known;
            // the chosen connector's own synchronous Download then runs on the calling thread.
            return Task.Run(Current).GetAwaiter().GetResult().Download(pathAndQuery, postData, acceptedContentType, lastModified, requestContext);
        }

        public async Task<IWebConnectorResponse> DownloadAsync(string pathAndQuery, RequestData requestData, CancellationToken cancellationToken = default)
        {
            return await (await Current().ConfigureAwait(false)).DownloadAsync(pathAndQuery, requestData, cancellationToken).ConfigureAwait(false);
        }

        public Task<IWebConnectorResponse> DownloadWithoutLoginAsync(string pathAndQuery, RequestData requestData, string forwardedFor, CancellationToken cancellationToken = default)
        {
            // Requests without sign-in always go through the password connector, whatever the
            // choice.
            return m_webConnector.DownloadWithoutLoginAsync(pathAndQuery, requestData, forwardedFor, cancellationToken);
        }

        public async Task EnsureLoggedIn()
        {
            await (await Current().ConfigureAwait(false)).EnsureLoggedIn().ConfigureAwait(false);
        }

        public async Task Logout(WebRequestContext requestContext = null)
        {
            Task<IWebConnector> current;
            // Taking and clearing the task in one locked step makes any later request start a new
            // choice.
            lock (m_lock)
            {
                current = m_current;
                m_current = null;
            }
            // A choice that is still pending, or one that failed, has no signed-in connector, so
            // nothing is signed out.
            if (current != null && current.IsCompletedSuccessfully)
            {
                await current.Result.Logout(requestContext).ConfigureAwait(false);
            }
        }

        public int MaxQueryLength => m_webConnector.MaxQueryLength;

        public int MaxConcurrentPerType => m_webConnector.MaxConcurrentPerType;

        public IList<string> Servers => m_webConnector.Servers;

        public void SetServerOrder(IEnumerable<string> servers)
        {
            // Both connectors get the order, so it still holds when the choice changes.
            m_webConnector.SetServerOrder(servers);
            m_accessTokenWebConnector.SetServerOrder(servers);
        }

        public int GetRetryDelay(int retryCount) => m_webConnector.GetRetryDelay(retryCount);

        public int MaxRetries => m_webConnector.MaxRetries;

        public bool AllowRetryForStreamError([NotNullWhen(true)] Exception exception) => m_webConnector.AllowRetryForStreamError(exception);

        public bool AuthenticationCanExpire => m_webConnector.AuthenticationCanExpire;
    }
}
