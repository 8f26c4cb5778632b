/*
 * Builds GET requests against the token-exchange route under QuanovelAuthorityUri and turns the
 * JSON answers into typed values. ExchangeToken and the three lookups only choose an endpoint
 * route and a query string, with every value escaped. They then hand off to SendAsync, which adds
 * the optional X-Credentials and bearer headers and sends through a client from the factory.
 * SendAsync throws HttpRequestException on a non-success status or on an answer that reads as
 * null. Nothing is kept between calls besides the factory and the base URI.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Dtos;

namespace ZallaRen.Clients.TokenExchange
{
    /// <summary>
    /// Talks to the token exchange of the identity server at QuanovelAuthorityUri: trades a
    /// third-party access token for a Belnetor token, and reads which identity provider (authority
    /// and client id) a scheme or user signs in with. The user name travels in the X-Credentials
    /// header and the third-party token as the bearer token; answers are JSON.
    /// </summary>
    public sealed class TokenExchangeClient : ITokenExchangeClient
    {
        /// <summary>
        /// Shared by every call; case-insensitive matching means the answer's field names need not
        /// match the casing of the DTO's properties.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new() { PropertyNameCaseInsensitive = true };

        /// <summary>
        /// Called once per request, so the caller decides whether clients are shared or new; the
        /// client it returns is never disposed here.
        /// </summary>
        private readonly Func<HttpClient> m_httpClientFunc;

        public TokenExchangeClient(Func<HttpClient> httpClientFunc, string quanovelAuthorityUri)
        {
            m_httpClientFunc = httpClientFunc ?? throw new ArgumentNullException(nameof(httpClientFunc));
            QuanovelAuthorityUri = quanovelAuthorityUri ?? throw new ArgumentNullException(nameof(quanovelAuthorityUri));
        }

        public string QuanovelAuthorityUri { get; }

        /// <summary>
        /// Only this call sends credentials, with the user name as X-Credentials and the
        /// third-party token as the bearer token. Uri.EscapeDataString keeps a scope such as
        /// "openid profile" in one parameter as "openid%20profile".
        /// </summary>
        public Task<string> ExchangeToken(string belnetorUserName, string thirdPartyAccessToken, string clientId, string scope, CancellationToken cancellationToken = default)
            => SendAsync<string>(
                TokenExchangeEndpoints.GetToken.Route,
                $"?{TokenExchangeEndpoints.GetToken.ClientIdKey}={Uri.EscapeDataString(clientId)}&{TokenExchangeEndpoints.GetToken.ScopeKey}={Uri.EscapeDataString(scope)}",
                belnetorUserName,
                thirdPartyAccessToken,
                cancellationToken);

        /// <summary>
        /// Passes null for both user and token, so SendAsync adds neither header; the other two
        /// lookups do the same.
        /// </summary>
        public Task<ExternalAuthenticatorInfo> GetSchemeDescriptionAsync(string providerShortName, string clientId, CancellationToken cancellationToken = default)
            => SendAsync<ExternalAuthenticatorInfo>(
                TokenExchangeEndpoints.SchemeInfoFromProviderAndClientId.Route,
                $"?{TokenExchangeEndpoints.SchemeInfoFromProviderAndClientId.ProviderShortNameKey}={Uri.EscapeDataString(providerShortName)}&{TokenExchangeEndpoints.SchemeInfoFromProviderAndClientId.ClientIdKey}={Uri.EscapeDataString(clientId)}",
                null,
                null,
                cancellationToken);

        /// <summary>
        /// The identity provider for a scheme name alone.
        /// </summary>
        public Task<ExternalAuthenticatorInfo> GetSchemeDescriptionAsync(string scheme, CancellationToken cancellationToken)
            => SendAsync<ExternalAuthenticatorInfo>(
                TokenExchangeEndpoints.SchemeInfo.Route,
                $"?{TokenExchangeEndpoints.SchemeInfo.SchemeNameKey}={Uri.EscapeDataString(scheme)}",
                null,
                null,
                cancellationToken);

        public Task<ExternalAuthenticatorInfo> GetSchemeDescriptionFromUsernameAsync(string username, CancellationToken cancellationToken = default)
            => SendAsync<ExternalAuthenticatorInfo>(
                TokenExchangeEndpoints.SchemeInfoFromUserName.Route,
                $"?{TokenExchangeEndpoints.SchemeInfoFromUserName.UserNameKey}={Uri.EscapeDataString(username)}",
                null,
                null,
                cancellationToken);

        private async Task<T> SendAsync<T>(string route, string query, string userName, string bearerToken, CancellationToken cancellationToken)
        {
            // TrimEnd drops every trailing slash before exactly one is added, so a base URI ending
            // in "/", in "//" or in neither gives the same request URI. The query already starts
            // with "?".
            using var request = new HttpRequestMessage(HttpMethod.Get, new Uri(QuanovelAuthorityUri.TrimEnd('/') + "/" + TokenExchangeEndpoints.Route + "/" + route + query));
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (userName is not null)
            {
                request.Headers.Add("X-Credentials", userName);
            }

            if (bearerToken is not null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearerToken);
            }

            // The status is checked before the body is read, so an error page is never parsed as
            // JSON; the exception carries the status code for callers to branch on.
            using var response = await m_httpClientFunc().SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException($"The token exchange answered {route} with status {(int)response.StatusCode} ({response.StatusCode}).", null, response.StatusCode);
            }

            await using var stream = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
            // A body holding the JSON literal null deserializes to null and becomes an exception
            // here, so callers never get a null result; malformed JSON throws JsonException
            // instead.
            return await JsonSerializer.DeserializeAsync<T>(stream, JsonOptions, cancellationToken).ConfigureAwait(false)
                ?? throw new HttpRequestException($"The token exchange sent an empty answer to {route}.");
        }
    }
}
