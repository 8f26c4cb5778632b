/*
 * Keeps one shared session for all requests. The first request signs in under a semaphore, later
 * ones read the session without locking, and a request that gets 401 clears that session so the
 * next attempt signs in again. DownloadAsync loops over attempts, reading the credentials on each
 * pass, rotating the server list on connection errors and waiting between retries with delays from
 * GetRetryDelay. Sending, timeouts and reading responses are left to the requestor. Subclasses can
 * supply an Authorization value by overriding FindCredentials and InvalidateCredentials.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Logging;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// Talks to the data server named by the connector configuration (DefaultServer; several
    /// separated by ';'): signs in with the configured user name and password, sends each request
    /// under the session the server hands back, signs in again once when the server has dropped
    /// the session, and retries broken connections and busy answers with growing delays.
    /// </summary>
    public class WebConnector : IWebConnector
    {
        private const string LoginPath = "Login";
        private const string LogoutPath = "Logout";

        /// <summary>
        /// Called on every use, so most settings are read fresh for each request; the server list
        /// is read from it only once.
        /// </summary>
        private readonly Func<IConnectorConfiguration> m_configuration;
        private readonly WebConnectorRequestor m_requestor;
        private readonly ILogger m_logger;
        /// <summary>
        /// Lets one sign-in run at a time; callers arriving meanwhile wait and then reuse the
        /// session it produced.
        /// </summary>
        private readonly SemaphoreSlim m_loginLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Null until Servers is first read; SetServerOrder and NextServer replace the whole list
        /// rather than editing it.
        /// </summary>
        private List<string> m_servers;
        /// <summary>
        /// Volatile so that the unlocked read in FindSession sees a session stored by a sign-in on
        /// another thread.
        /// </summary>
        private volatile string m_sessionId;

        public WebConnector(Func<IConnectorConfiguration> configuration, WebConnectorRequestor requestor, ILogger logger)
        {
            m_configuration = configuration;
            m_requestor = requestor;
            m_logger = logger;
        }

        protected IConnectorConfiguration Configuration => m_configuration();

        /// <summary>
        /// A limit of 0 or less falls back to 2000.
        /// </summary>
        public int MaxQueryLength => Configuration.MaxUrlLength > 0 ? Configuration.MaxUrlLength : 2000;

        public int MaxConcurrentPerType => Math.Max(1, Configuration.MaxConcurrentPerType);

        public int MaxRetries => Math.Max(0, Configuration.MaxRetries);

        /// <summary>
        /// A session ends when the server drops it.
        /// </summary>
        public virtual bool AuthenticationCanExpire => true;

        public IList<string> Servers
        {
            get
            {
                if (m_servers == null)
                {
                    // For example "a; b;;" gives the list a, b. A missing setting gives an empty
                    // list, which makes CreateUri throw.
                    m_servers = (Configuration.DefaultServer ?? string.Empty)
                        .Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                        .ToList();
                }
                // Callers get a read-only view; changing the order goes through SetServerOrder.
                return m_servers.AsReadOnly();
            }
        }

        public void SetServerOrder(IEnumerable<string> servers)
        {
            m_servers = servers.ToList();
        }

        /// <summary>
        /// In milliseconds: RetryDelay, 3 and 6 times it for the first three attempts (5, 15, 30
        /// seconds for 5), then SecondRetryDelay.
        /// </summary>
        public int GetRetryDelay(int retryCount)
        {
            var configuration = Configuration;
            if (retryCount < 3)
            {
                // (retryCount + 1) * (retryCount + 2) / 2 gives 1, 3 and 6 for retryCount 0, 1 and
                // 2. One of two consecutive numbers is always even, so the division is exact.
                return configuration.RetryDelay * 1000 * (retryCount + 1) * (retryCount + 2) / 2;
            }

            return configuration.SecondRetryDelay * 1000;
        }

        public bool AllowRetryForStreamError([NotNullWhen(true)] Exception exception) => m_requestor.AllowRetryForStreamError(exception);

        public IWebConnectorResponse Download(string pathAndQuery, object postData, string acceptedContentType, DateTime? lastModified, WebRequestContext requestContext = null)
        {
            var requestData = new RequestData(acceptedContentType, postData, requestContext) { LastModified = lastModified };
            // The async download runs on the thread pool while the caller blocks for its result.
            return Task.Run(() => DownloadAsync(pathAndQuery, requestData)).GetAwaiter().GetResult();
        }

        public async Task<IWebConnectorResponse> DownloadAsync(string pathAndQuery, RequestData requestData, CancellationToken cancellationToken = default)
        {
            bool signedInAgain = false;
            // retry counts connection errors and 5xx answers together against MaxRetries, and
            // busyRetry counts only 429 answers against MaxTooManyRetries, so neither kind uses up
            // the other's allowance.
            for (int retry = 0, busyRetry = 0; ; )
            {
                // Read again on every pass, so after InvalidateCredentials the next pass signs in
                // anew.
                var (authorization, sessionId) = await FindCredentials(cancellationToken).ConfigureAwait(false);
                IWebConnectorResponse response;
                try
                {
                    response = await m_requestor.SendRequestAsync(CreateUri(pathAndQuery, requestData.RequestContext), sessionId, authorization, requestData,
                        SendRequestOptions.None, null, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e) when (!cancellationToken.IsCancellationRequested && AllowRetryForStreamError(e) && retry < MaxRetries)
                {
                    // Cancellation, exceptions the requestor does not allow to retry, and the
                    // error after MaxRetries retries all propagate to the caller.
                    m_logger.LogWarning(e, $"Request {pathAndQuery} failed, retry {retry + 1} of {MaxRetries}");
                    // Only connection errors rotate the servers; a 5xx answer is retried on the
                    // same server.
                    NextServer();
                    // The delay uses the count before the increment. With RetryDelay 5 and
                    // MaxRetries 2, the waits are 5 s and then 15 s, and the third failure
                    // propagates.
                    await Task.Delay(GetRetryDelay(retry++), cancellationToken).ConfigureAwait(false);
                    continue;
                }

                // A 401 on a request sent without any credentials, or a second 401 after signing
                // in again, is returned to the caller as is.
                if (response.StatusCode == HttpStatusCode.Unauthorized && (sessionId != null || authorization != null) && !signedInAgain)
                {
                    // The server has dropped the session: sign in again once.
                    response.Dispose();
                    // Clears only the refused credentials, so a session that another request has
                    // obtained since is kept; signing in again does not count against retry.
                    InvalidateCredentials(authorization, sessionId);
                    signedInAgain = true;
                    continue;
                }
                // Busy answers wait on the same delay scale as other retries, but with their own
                // count.
                if (response.StatusCode == HttpStatusCode.TooManyRequests && busyRetry < Configuration.MaxTooManyRetries)
                {
                    response.Dispose();
                    await Task.Delay(GetRetryDelay(busyRetry++), cancellationToken).ConfigureAwait(false);
                    continue;
                }
                // Any status from 500 up is retried with its error text logged; each discarded
                // response is disposed before waiting.
                if ((int)response.StatusCode >= 500 && retry < MaxRetries)
                {
                    m_logger.LogWarning($"Request {pathAndQuery} answered {response.StatusCode}: {response.ErrorText}, retry {retry + 1} of {MaxRetries}");
                    response.Dispose();
                    await Task.Delay(GetRetryDelay(retry++), cancellationToken).ConfigureAwait(false);
                    continue;
                }

                // The caller owns the returned response and must dispose it; non-success statuses
                // that were not retried also come back here.
                return response;
            }
        }

        public Task<IWebConnectorResponse> DownloadWithoutLoginAsync(string pathAndQuery, RequestData requestData, string forwardedFor, CancellationToken cancellationToken = default)
        {
            // No session or Authorization header is sent, and the login timeout option lets the
            // requestor cancel after LoginRequestTimeout.
            return m_requestor.SendRequestAsync(CreateUri(pathAndQuery, requestData.RequestContext), null, requestData, SendRequestOptions.LoginTimeout, null, forwardedFor, cancellationToken);
        }

        /// <summary>
        /// Signs in if there is no session yet; sign-in errors reach the caller.
        /// </summary>
        public Task EnsureLoggedIn() => FindCredentials(CancellationToken.None);

        public async Task Logout(WebRequestContext requestContext = null)
        {
            string sessionId = m_sessionId;
            if (sessionId == null)
            {
                return;
            }

            // The session is cleared before the server is told, so requests started meanwhile sign
            // in anew instead of using the ended session.
            InvalidateSession(sessionId);
            // The response is only disposed; its status is not checked.
            using var response = await m_requestor.SendRequestAsync(CreateUri(LogoutPath, requestContext), sessionId,
                new RequestData("text/plain", string.Empty, requestContext), SendRequestOptions.None, null, null, CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// The Authorization header (none here) and the session that requests go under, signing in
        /// first when there is no session.
        /// </summary>
        protected virtual async Task<(string Authorization, string SessionId)> FindCredentials(CancellationToken cancellationToken)
        {
            return (null, await FindSession(cancellationToken).ConfigureAwait(false));
        }

        /// <summary>
        /// Drops credentials that the server has refused, so the next request signs in again.
        /// </summary>
        protected virtual void InvalidateCredentials(string authorization, string sessionId)
        {
            InvalidateSession(sessionId);
        }

        private async Task<string> FindSession(CancellationToken cancellationToken)
        {
            string sessionId = m_sessionId;
            if (sessionId != null)
            {
                return sessionId;
            }

            // The session is checked again under the semaphore, so a caller that waited while
            // another signed in returns that session instead of signing in a second time.
            await m_loginLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                if (m_sessionId == null)
                {
                    // If SignIn throws, the session stays null and the semaphore is still
                    // released, so the next caller tries again.
                    m_sessionId = await SignIn(cancellationToken).ConfigureAwait(false);
                }
                return m_sessionId;
            }
            finally
            {
                m_loginLock.Release();
            }
        }

        private void InvalidateSession(string sessionId)
        {
            // The compare-exchange clears the field only if it still holds the refused session; a
            // newer session stored by a concurrent sign-in stays.
            Interlocked.CompareExchange(ref m_sessionId, null, sessionId);
        }

        private async Task<string> SignIn(CancellationToken cancellationToken)
        {
            var configuration = Configuration;
            if (string.IsNullOrEmpty(configuration.UserName))
            {
                // Without a user name the server is not contacted; the error uses 401, the same as
                // a refused sign-in.
                throw new WebConnectorException(HttpStatusCode.Unauthorized, "No user name is set up to sign in with.");
            }

            // Both values are percent-escaped for the form body; a null password is sent as empty.
            var form = "user=" + Uri.EscapeDataString(configuration.UserName) + "&password=" + Uri.EscapeDataString(configuration.Password ?? string.Empty);
            var requestData = new RequestData("text/plain", form) { PostContentType = "application/x-www-form-urlencoded" };
            using var response = await DownloadWithoutLoginAsync(LoginPath, requestData, null, cancellationToken).ConfigureAwait(false);
            if (response.StatusCode != HttpStatusCode.OK || response.SessionId == null)
            {
                m_logger.LogError($"Sign-in of {configuration.UserName} failed: {response.StatusCode} {response.ErrorText}");
                // An OK answer without a session header is reported as 401; other statuses keep
                // their own code.
                throw new WebConnectorException(response.StatusCode == HttpStatusCode.OK ? HttpStatusCode.Unauthorized : response.StatusCode,
                    response.ErrorText ?? "The server gave no session.");
            }

            m_logger.LogInfo($"Signed in as {configuration.UserName}");
            return response.SessionId;
        }

        private Uri CreateUri(string pathAndQuery, WebRequestContext requestContext)
        {
            var servers = Servers;
            if (servers.Count == 0)
            {
                throw new WebConnectorException(HttpStatusCode.BadRequest, "No server is set up to connect to.");
            }

            // The trailing slash makes relative resolution append the path after the server's last
            // segment instead of replacing it. Trimming the path's leading slash keeps it from
            // resetting to the host root.
            var server = servers[0].EndsWith('/') ? servers[0] : servers[0] + "/";
            if (requestContext != null)
            {
                // The trace-id suffix is chosen by whether the path already has a query string.
                pathAndQuery += pathAndQuery.Contains('?') ? requestContext.CreateRequestTraceIdQueryParam() : requestContext.CreateRequestTraceIdQuery();
            }
            return new Uri(new Uri(server), pathAndQuery.TrimStart('/'));
        }

        /// <summary>
        /// After a broken connection the next server is tried first.
        /// </summary>
        private void NextServer()
        {
            // For example A, B, C becomes B, C, A; a single server is left as is.
            var servers = Servers.ToList();
            if (servers.Count > 1)
            {
                servers.Add(servers[0]);
                servers.RemoveAt(0);
                SetServerOrder(servers);
            }
        }
    }
}
