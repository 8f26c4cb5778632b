/*
 * Turns a URI, a session, an optional Authorization value and RequestData into one
 * HttpRequestMessage, sends it over a shared HttpClient and wraps the answer in a
 * WebConnectorResponse. The client is built lazily from the configuration at the first request and
 * reused afterwards, so later changes to proxy, timeout or header settings do not reach it. No
 * retrying happens here; AllowRetryForStreamError tells callers which exceptions they may retry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// Sends single requests over one HttpClient, set up from the connector configuration (proxy,
    /// timeouts, compression, user agent, certificate check).
    /// </summary>
    public sealed class WebConnectorRequestor : IWebConnectorRequestor, IDisposable
    {
        private readonly Func<IConnectorConfiguration> m_configuration;
        private readonly Lazy<HttpClient> m_client;

        public WebConnectorRequestor(Func<IConnectorConfiguration> configuration)
        {
            m_configuration = configuration;
            // Lazy's default mode builds the client only once, even when the first requests arrive
            // concurrently.
            m_client = new Lazy<HttpClient>(CreateClient);
        }

        private HttpClient CreateClient()
        {
            var configuration = m_configuration();
            // A MaxConnections of 0 or less means no per-server limit. ProxyUsage Bypass turns the
            // proxy off, and any other value keeps it on.
            var handler = new HttpClientHandler
            {
                AutomaticDecompression = configuration.DisableCompression ? DecompressionMethods.None : DecompressionMethods.All,
                UseDefaultCredentials = configuration.UseWindowsCredentials,
                MaxConnectionsPerServer = configuration.MaxConnections > 0 ? configuration.MaxConnections : int.MaxValue,
                UseProxy = configuration.ProxyUsage != ProxyUsage.Bypass,
            };
            // An explicit proxy is set only for Specified with an address; otherwise the handler's
            // default proxy applies while UseProxy is on.
            if (configuration.ProxyUsage == ProxyUsage.Specified && !string.IsNullOrEmpty(configuration.ProxyServerAddress))
            {
                var proxy = new WebProxy(configuration.ProxyServerAddress);
                if (!string.IsNullOrEmpty(configuration.ProxyUserName))
                {
                    proxy.Credentials = new NetworkCredential(configuration.ProxyUserName, configuration.ProxyPassword);
                }
                handler.Proxy = proxy;
            }
            if (!configuration.VerifyServerCertificate)
            {
                handler.ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator;
            }

            var client = new HttpClient(handler);
            // Both timeouts, in seconds, are summed into one whole-request limit; for example 30
            // and 60 give 90 s. A sum of 0 or less leaves HttpClient's default.
            int timeout = configuration.RequestTimeout + configuration.ResponseTimeout;
            if (timeout > 0)
            {
                client.Timeout = TimeSpan.FromSeconds(timeout);
            }
            if (!string.IsNullOrEmpty(configuration.UserAgent))
            {
                // Added without validation, so a user agent that does not parse as product tokens
                // is still sent.
                client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", configuration.UserAgent);
            }
            client.DefaultRequestHeaders.ExpectContinue = configuration.Expect100Continue;
            return client;
        }

        public Task<IWebConnectorResponse> SendRequestAsync(Uri requestUri, string sessionId, RequestData requestData, SendRequestOptions options,
            HashSet<string> acceptedCertificateThumbnails, string forwardedFor, CancellationToken cancellationToken)
        {
            // This overload sends no Authorization header.
            return SendRequestAsync(requestUri, sessionId, null, requestData, options, forwardedFor, cancellationToken);
        }

        /// <summary>
        /// Sends the request with the given Authorization header value (an access token) as well.
        /// </summary>
        public async Task<IWebConnectorResponse> SendRequestAsync(Uri requestUri, string sessionId, string authorization, RequestData requestData, SendRequestOptions options,
            string forwardedFor, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(requestData.Method, requestUri)
            {
                Content = requestData.CreateContent(),
            };
            if (!string.IsNullOrEmpty(requestData.AcceptedContentType))
            {
                request.Headers.Accept.ParseAdd(requestData.AcceptedContentType);
            }
            if (sessionId != null)
            {
                // The same header name carries the session out and is read back from responses.
                request.Headers.Add(WebConnectorResponse.SessionHeader, sessionId);
            }
            if (authorization != null)
            {
                request.Headers.TryAddWithoutValidation("Authorization", authorization);
            }
            if (forwardedFor != null)
            {
                request.Headers.Add("X-Forwarded-For", forwardedFor);
            }
            if (requestData.LastModified is DateTime lastModified)
            {
                // If-Modified-Since is sent in UTC, whatever the kind of the given time.
                request.Headers.IfModifiedSince = lastModified.ToUniversalTime();
            }
            if ((options & SendRequestOptions.UseCache) == 0)
            {
                // Unless UseCache is set, every request asks for an answer that is not cached.
                request.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true };
            }

            // Linked so the caller's token still cancels while a login timeout can cancel on its
            // own.
            using var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            if ((options & SendRequestOptions.LoginTimeout) != 0 && m_configuration().LoginRequestTimeout > 0)
            {
                timeout.CancelAfter(TimeSpan.FromSeconds(m_configuration().LoginRequestTimeout));
            }

            // Returns once the headers arrive. The body is then read by
            // WebConnectorResponse.Create, which gets the caller's token without the login
            // timeout.
            var response = await m_client.Value.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, timeout.Token).ConfigureAwait(false);
            return await WebConnectorResponse.Create(response, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// A broken connection or a failed read of the body may be retried; anything else may not.
        /// </summary>
        public bool AllowRetryForStreamError([NotNullWhen(true)] Exception exception)
        {
            // A timeout surfaces as a TaskCanceledException, which is neither of these types, so
            // timeouts are not retried.
            return exception is IOException || exception is HttpRequestException;
        }

        public void Dispose()
        {
            // Disposes the client only if a request ever built it.
            if (m_client.IsValueCreated)
            {
                m_client.Value.Dispose();
            }
        }
    }
}
