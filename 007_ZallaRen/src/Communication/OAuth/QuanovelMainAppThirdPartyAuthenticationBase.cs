/*
 * Obtains access tokens for the Belnetor identity server in two steps: it acquires an external
 * identity provider token silently through MSAL, then exchanges that token at the Quanovel
 * TokenExchange endpoint. GetBelnetorIdentityServerAccessTokenSilently drives the path: it checks
 * TokenCache, then, under one async lock, calls GetExternalAccessTokenSilently, TryExchangeToken,
 * ReadAndStoreBelnetorIdentityServerToken and StoreBelnetorIdentityServerToken. That last step
 * replaces TokenCache with both tokens and their monotonic renewal and expiry times. MSAL client
 * applications are built once per client id and share a file-backed token cache.
 * SetQuanovelAuthorityUri must run before any exchange request, and the same lock also serializes
 * Logout and the cache-miss path of GetExternalToken.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Broker;

using Unity;

using ZallaRen.AccountSettings;
using ZallaRen.Common.Dtos;
using Belnetor.ConnectorSharedModels;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.OAuth.Exceptions;
using ZallaRen.Communication.SessionExpiration;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Communication.OAuth
{
    /// <summary>
    /// Implements the Belnetor token provider, its status interface and the external token provider
    /// on top of one shared token cache; derived classes supply the concrete setup, for example the
    /// authority URI.
    /// </summary>
    public abstract class QuanovelMainAppThirdPartyAuthenticationBase(
        IWebConnectorProxySelector proxySelector,
        IAccountInformationHandler accountInformationHandler,
        ISettingsRepository settingsRepository,
        IMonotonicClock monotonicClock,
        IUsageCounter usageCounter,
        ILogger logger)
        : Download.ITokenProvider, Download.ITokenProviderStatus, IExternalTokenProvider
    {
        /// <summary>
        /// Pairs a built MSAL public client application with the scopes requested whenever a token
        /// is acquired silently for it.
        /// </summary>
        public record ApplicationInformation(IPublicClientApplication IdentityApplication, string[] Scopes);

        /// <summary>
        /// Caches one MSAL application per client id, so its in-memory accounts and registered
        /// token cache are reused across calls; access is guarded by m_lockClientIdToApplication.
        /// </summary>
        private Dictionary<string, ApplicationInformation> ClientIdToApplication { get; } = new();
        private readonly object m_lockClientIdToApplication = new object();

        public IAccountInformationHandler AccountInformationHandler { get; } = accountInformationHandler;
        public ISettingsRepository SettingsRepository { get; } = settingsRepository;
        public IMonotonicClock MonotonicClock { get; } = monotonicClock;
        protected ILogger Logger { get; } = logger;

        /// <summary>
        /// Persists MSAL user token caches to id.bin under the local application data folder; every
        /// client application created in GetExternalIdentityProviderClientApp registers its cache
        /// here.
        /// </summary>
        private FileTokenCacheHelper CacheHelper { get; } = new FileTokenCacheHelper(
                    Path.Combine(PathUtilities.ExpandSpecialFolders(@"${LocalApplicationData}\Quanovel Financial"), "id.bin"),
                    "<token-cache-key>");

        /// <summary>
        /// Used only to parse the two JWTs so that their issue and expiry times can be read when
        /// computing the cache lifetime.
        /// </summary>
        protected JwtSecurityTokenHandler Handler { get; } = new JwtSecurityTokenHandler();
        /// <summary>
        /// Reads the configured Belnetor user name and returns its Belnetor token, from the cache
        /// if possible; the user name part of the result is null on both paths. Only MsalException
        /// is caught here, and other exceptions propagate to the caller.
        /// </summary>
        public async Task<(string belnetorToken, string? username)> FindToken()
        {
            string belnetorUserName = (await SettingsRepository.Load<IConnectorConfiguration>().ConfigureAwait(false)).UserName;
            try
            {
                (string BelnetorToken, string ExternalUserName) = await GetBelnetorIdentityServerAccessTokenSilently(belnetorUserName, skipCache: false).ConfigureAwait(false);
                return (BelnetorToken, null);
            }
            catch (MsalException ex)
            {
                Logger.LogError(ex, "Failed to get token silently");
                return (null!, null);
            }
        }

        /// <summary>
        /// Holds what one successful exchange produced; TimeToValidate and Expires are
        /// MonotonicClock.TickCount64 values in milliseconds, the first marking when early renewal
        /// is due and the second when the token must no longer be used.
        /// </summary>
        protected record struct UserNameAndToken(
            string BelnetorUserName,
            string BelnetorToken,
            string ExternalUserName,
            string ExternalToken,
            long TimeToValidate,
            long Expires);
        /// <summary>
        /// Starts empty and is replaced as a whole by StoreBelnetorIdentityServerToken and Logout,
        /// so readers see either the old entry or the new one.
        /// </summary>
        protected CachedValue<UserNameAndToken?> TokenCache { get; set; } = new CachedValue<UserNameAndToken?>(default(UserNameAndToken?));
        protected IUsageCounter UsageCounter { get; } = usageCounter;

        /// <summary>
        /// Case-insensitive property matching, used only when deserializing the scheme description.
        /// </summary>
        private static JsonSerializerOptions TheJsonSerializerOptions { get; }
            = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
            };

        /// <summary>
        /// Query sent with every GetToken exchange; SendToTokenExchange appends a request trace id
        /// parameter to it.
        /// </summary>
        protected const string
            GetTokenUrlQureryString = """?client_id=YOUR_CLIENT_ID&scope=quanovel_desktop_api.mainapp""";

        private readonly ThirdPartyAuthExceptionHelper m_thirdPartyAuthExceptionHelper = new ThirdPartyAuthExceptionHelper(logger);
        private readonly IWebConnectorProxySelector m_proxySelector = proxySelector;

        /// <summary>
        /// When set, the next silent acquisition forces a refresh; it is cleared only after an
        /// acquisition succeeds, so a failed attempt leaves it set for the next try.
        /// </summary>
        protected bool m_forceNewTokenOnce;

        /// <summary>
        /// Throws until SetQuanovelAuthorityUri has been called; the value is concatenated directly
        /// with "TokenExchange/", so it has to end with a slash for the path to be well formed.
        /// </summary>
        protected string QuanovelAuthorityUri =>
            m_quanovelAuthorityUri ?? throw new InvalidOperationException("QuanovelAuthorityUri was expected to have been set.");

        private string? m_quanovelAuthorityUri;
        public void SetQuanovelAuthorityUri(string uri)
        {
            m_quanovelAuthorityUri = uri;
        }

        /// <summary>
        /// Builds the MSAL application with authority validation, the default redirect URI and the
        /// Windows broker; derived classes can override it to change how the application is
        /// configured.
        /// </summary>
        protected virtual PublicClientApplicationBuilder CreateBuilder(string client, string authority)
        {
            return PublicClientApplicationBuilder.Create(client)
                .WithAuthority(authority, validateAuthority: true)
                .WithDefaultRedirectUri()
                .WithBroker(new BrokerOptions(BrokerOptions.OperatingSystems.Windows));
        }

        /// <summary>
        /// Serializes token exchange, logout and the GetExternalToken miss path, so cache
        /// replacement and account removal never overlap.
        /// </summary>
        private readonly AsyncLock m_lockOneTokenRequestAtATime = new();
        /// <summary>
        /// Acquires the external token silently for the single cached MSAL account, or, when no
        /// application is passed in, for the application resolved from the user's account
        /// information.
        /// </summary>
        public async Task<AuthenticationResult> GetExternalAccessTokenSilently(string belnetorUserName, bool forceNewToken, ApplicationInformation? externalIdentityProviderClientApp = null)
        {
            externalIdentityProviderClientApp ??= await GetExternalIdentityProviderClientApp(belnetorUserName).ConfigureAwait(false);
            // Runs outside the try block, so failures while listing accounts propagate unchanged
            // rather than becoming AuthenticationIssueException.
            var accounts = await externalIdentityProviderClientApp.IdentityApplication.GetAccountsAsync().ConfigureAwait(false);
            try
            {
                IAccount account;
                switch (accounts.Count())
                {
                    // No signed-in account; the catch below turns this into an
                    // interactive-authentication hint.
                    case 0:
                        throw m_thirdPartyAuthExceptionHelper.LogException(new NoMsalAccountException());
                    case 1:
                        account = accounts.First();
                        break;
                    // With two or more accounts, the right one cannot be chosen, so all are
                    // removed to force a clean interactive sign-in next time.
                    default:
                        foreach (IAccount acc in accounts)
                        {
                            await externalIdentityProviderClientApp.IdentityApplication.RemoveAsync(acc).ConfigureAwait(false);
                        }
                        throw m_thirdPartyAuthExceptionHelper.LogException(new NoMsalAccountException(), "More than one account found, removing all and throwing.");
                }

                // A pending one-shot force request is merged in, so forceNewToken=false still
                // refreshes once after m_forceNewTokenOnce is set.
                forceNewToken |= m_forceNewTokenOnce;
                var externalAuthenticationResult = await externalIdentityProviderClientApp.IdentityApplication
                    .AcquireTokenSilent(externalIdentityProviderClientApp.Scopes, account)
                    .WithForceRefresh(forceNewToken)
                    .ExecuteAsync()
                    .ConfigureAwait(false);

                m_forceNewTokenOnce = false;
                return externalAuthenticationResult;
            }
            catch (Exception ex) when (ex is MsalUiRequiredException or NoMsalAccountException)
            {
                throw new AuthenticationIssueException(AuthenticationIssueHint.Account, "Interactive authentication required", ex);
            }
        }

        /// <summary>
        /// Returns the Belnetor token and the external account's user name. With skipCache true,
        /// both cache checks are bypassed and the external token is force-refreshed, because
        /// skipCache is also passed as forceNewToken.
        /// </summary>
        protected virtual async Task<(string BelnetorToken, string ExternalUserName)> GetBelnetorIdentityServerAccessTokenSilently(string belnetorUserName, bool skipCache)
        {
            if (!skipCache)
            {
                // This is a fast path without the lock. The cached token is reused only when it
                // belongs to the same Belnetor user name.
                if (TokenCache.Value is { } maybeTuple && maybeTuple.BelnetorUserName == belnetorUserName)
                {
                    return (maybeTuple.BelnetorToken, maybeTuple.ExternalUserName);
                }
            }
            //Changing connection data of Token Exchange Identity Server should wait,
            //so it is not used by other requests
            using (await m_lockOneTokenRequestAtATime.LockAsync().ConfigureAwait(false))
            {
                // Checked again under the lock because a caller that was waiting may find the
                // cache filled by the request that held the lock, which avoids a second exchange.
                if (!skipCache)
                {
                    if (TokenCache.Value is { } maybeTuple && maybeTuple.BelnetorUserName == belnetorUserName)
                    {
                        return (maybeTuple.BelnetorToken, maybeTuple.ExternalUserName);
                    }
                }

                //Get token from MSAL
                AuthenticationResult externalAuthenticationResult = await this.GetExternalAccessTokenSilently(belnetorUserName, skipCache)
                        .ConfigureAwait(false);

                // Send token to Identity Server
                string belnetorToken = await TryExchangeToken(belnetorUserName, externalAuthenticationResult).ConfigureAwait(false);
                // By this point TryExchangeToken has already replaced TokenCache with the new
                // pair.
                return (belnetorToken, externalAuthenticationResult.Account.Username);
            }
        }

        /// <summary>
        /// Sends the external access token as a bearer header to TokenExchange/GetToken, then
        /// parses and caches the returned Belnetor token; non-OK responses throw inside
        /// SendToTokenExchange.
        /// </summary>
        protected async Task<string> TryExchangeToken(string belnetorUserName, AuthenticationResult externalAuthenticationResult)
        {
            Logger.LogDebug($"Exchanging token for {belnetorUserName}");
            HttpResponseMessage response = await SendToTokenExchange(belnetorUserName, null, externalAuthenticationResult.AccessToken, "GetToken", HttpMethod.Get, GetTokenUrlQureryString)
                .ConfigureAwait(false);
            Logger.LogDebug($"Exchanging token result {response.StatusCode}");

            return await ReadAndStoreBelnetorIdentityServerToken(response, belnetorUserName, externalAuthenticationResult).ConfigureAwait(false);
        }

        /// <summary>
        /// Expects the response body to be a JSON string literal holding the Belnetor JWT; a JSON
        /// null leads to HttpRequestException, and nothing is cached in either case.
        /// </summary>
        protected async Task<string> ReadAndStoreBelnetorIdentityServerToken(HttpResponseMessage response, string belnetorUserName, AuthenticationResult externalAuthenticationResult)
        {
            string strBelnetorToken = await JsonSerializer.DeserializeAsync<string?>(await response.Content.ReadAsStreamAsync().ConfigureAwait(false)).ConfigureAwait(false)
                ?? throw new HttpRequestException("Could not deserialize token");

            StoreBelnetorIdentityServerToken(strBelnetorToken, belnetorUserName, externalAuthenticationResult);

            return strBelnetorToken;
        }

        /// <summary>
        /// Computes how long the token pair may be used and installs a new TokenCache entry; if
        /// either token fails to parse or lives too short, the exception leaves the existing cache
        /// untouched.
        /// </summary>
        protected void StoreBelnetorIdentityServerToken(string strBelnetorToken, string belnetorUserName, AuthenticationResult externalAuthenticationResult)
        {
            string externalToken = externalAuthenticationResult.AccessToken;
            string externalUserName = externalAuthenticationResult.Account.Username;

            // Captured before parsing so that the monotonic expiry is anchored to a point no later
            // than the moment the tokens were read.
            long before = this.MonotonicClock.TickCount64;
            JwtSecurityToken belnetorToken;
            JwtSecurityToken externalToken2;
            try
            {
                belnetorToken = Handler.ReadJwtToken(strBelnetorToken);
            }
            catch (Exception ex)
            {
                Logger.LogDebug(ex, "Failed to read Belnetor token");
                throw;
            }
            try
            {
                externalToken2 = Handler.ReadJwtToken(externalToken);
            }
            catch (Exception ex)
            {
                Logger.LogDebug(ex, "Failed to read External token");
                throw;
            }

            DateTime expires = belnetorToken.IssuedAt;
            // The cached lifetime runs from the Belnetor token's issue time to whichever of the two
            // tokens expires first, less a five-minute margin. For example, if it was issued at
            // 10:00, the Belnetor token ends at 11:00 and the external token at 10:45, the result is
            // 40 minutes.
            TimeSpan TokenValidFor = BelnetorMath.Min(belnetorToken.ValidTo, externalToken2.ValidTo) - belnetorToken.IssuedAt - TimeSpan.FromMinutes(5);

            // Example: issued at 10:00, Belnetor token ends at 10:04 and external token at 11:00
            // gives 4 − 5 = −1 minute, so the pair is rejected.
            if (TokenValidFor < TimeSpan.Zero)
            {
                Logger.LogError($"The expiration time of one of the tokens was below five minutes. belnetorToken.ValidTo:{belnetorToken.ValidTo} externalToken.ValidTo:{externalToken2.ValidTo}");
                throw new ArgumentException("Token is expired or will expire in less than 5 minutes.");
            }

            // Renewal is scheduled halfway through the usable lifetime, but never more than four
            // hours before expiry.
            TimeSpan halfway = new TimeSpan(TokenValidFor.Ticks / 2);
            // Expiry on the monotonic clock, in milliseconds; with 40 usable minutes it is before
            // + 2,400,000.
            var expiresInMilliseconds = before + (long)TokenValidFor.TotalMilliseconds;

            // Continuing the 40-minute example: halfway is 20 minutes, min(4h, 20min) = 20
            // minutes, so renewal falls at before + 1,200,000. With 10 usable hours, halfway is 5
            // hours, so the 4-hour cap applies and renewal comes 6 hours after before.
            var timeToValidateInMilliseconds = expiresInMilliseconds
                - (long)BelnetorMath.Min(TimeSpan.FromHours(4), halfway).TotalMilliseconds;

            TokenCache = new(() =>
                {
                    // Weird hack, we do not want to update this from here,
            // still
                    return null;
                }, TokenValidFor, new UserNameAndToken(
                    BelnetorUserName: belnetorUserName,
                    BelnetorToken: strBelnetorToken,
                    ExternalUserName: externalUserName,
                    ExternalToken: externalToken,
                    TimeToValidate: timeToValidateInMilliseconds,
                    Expires: expiresInMilliseconds),
                this.MonotonicClock
            );
        }

        /// <summary>
        /// Sends one request to {QuanovelAuthorityUri}TokenExchange/{pathEnd}, optionally carrying
        /// credentials and an external bearer token, and returns the response only for 200 OK;
        /// every other outcome is thrown as a typed, logged exception.
        /// </summary>
        protected async Task<HttpResponseMessage> SendToTokenExchange(string? username, string? password, string? externalToken, string pathEnd, HttpMethod httpMethod, string? query)
        {
            Logger.LogDebug($"SendToTokenExchange: pathEnd='{pathEnd}', query='{query}, username='{username}', has password={!string.IsNullOrWhiteSpace(password)}, has token={!string.IsNullOrWhiteSpace(externalToken)}");

            var requestContext = new WebRequestContext();
            // A trace id is always added: as the whole query when none is given, or as an extra
            // parameter after the given query.
            query = string.IsNullOrEmpty(query) ? requestContext.CreateRequestTraceIdQuery() : query + requestContext.CreateRequestTraceIdQueryParam();

            HttpRequestMessage msg = new()
            {
                Method = httpMethod,
                RequestUri = new Uri($"{QuanovelAuthorityUri}TokenExchange/{pathEnd}{query}"),
            };

            msg.Headers.Add("Accept", "application/json");
            // A password alone has no user to pair with, so it is rejected before anything is
            // sent.
            if (username is null && password is not null)
            {
                throw new ArgumentException("Must not have value when username does not.", nameof(password));
            }
            // X-Credentials carries "user:password" when both are given, just the user name when
            // only it is given, and is omitted otherwise.
            if (username is not null && password is not null)
            {
                msg.Headers.Add("X-Credentials", username + ":" + password);
            }
            else if (username is not null)
            {
                msg.Headers.Add("X-Credentials", username);
            }

            if (externalToken is not null)
            {
                msg.Headers.Authorization = new AuthenticationHeaderValue("Bearer", externalToken);
            }

            HttpResponseMessage response;
            try
            {
                // Transport-level failures such as DNS, connection or proxy errors are reported as
                // CouldNotReachIdentityServerException naming the authority.
                response = await HttpClientFactory.CacheLevelDefault("quanovelmainappthirdpartyauthentication", m_proxySelector.WebProxy, null).SendAsync(msg)
                .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                throw new CouldNotReachIdentityServerException(ex, QuanovelAuthorityUri);
            }

            Logger.LogDebug($"SendToTokenExchange: status='{response.StatusCode}'");
            string? problemDetailsDetail = null;
            string? traceIdentifier = null;

            // Only failure bodies are read, as a JSON object with an optional "detail" text and an
            // optional "TraceIdentifier"; success bodies stay unread for the caller.
            if (!response.IsSuccessStatusCode)
            {
                using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (JsonDocument detailsDocument = await JsonDocument.ParseAsync(stream).ConfigureAwait(false))
                {
                    if (detailsDocument.RootElement.TryGetProperty("detail", out JsonElement value))
                    {
                        problemDetailsDetail = value.GetString();
                    }
                    if (detailsDocument.RootElement.TryGetProperty("TraceIdentifier", out JsonElement traceIdentifierValue))
                    {
                        traceIdentifier = traceIdentifierValue.GetString();
                    }
                }
            }

            // Known detail texts on 401 and 400 map to specific exceptions. Any other detail, any
            // other status code, and any 2xx code other than 200 end in
            // NotOkStatusCodeTokenExchangeException.
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                    return response;
                case HttpStatusCode.Unauthorized:
                    if (problemDetailsDetail == "Faulty password")
                    {
                        throw m_thirdPartyAuthExceptionHelper.LogException(
                            new FaultyPasswordTokenExchangeException(traceIdentifier));
                    }
                    else if (problemDetailsDetail == "Account not authorized")
                    {
                        throw m_thirdPartyAuthExceptionHelper.LogException(
                            new AccountNotAuthorizedTokenExchangeException(traceIdentifier, username ?? "Unexpected null value."));
                    }
                    else if (problemDetailsDetail == "Subject id mismatch")
                    {
                        throw m_thirdPartyAuthExceptionHelper.LogException(
                            new MismatchingSubjectIdTokenExchangeException(traceIdentifier));
                    }
                    else if (problemDetailsDetail == "IP address denied")
                    {
                        throw m_thirdPartyAuthExceptionHelper.LogException(
                            new IpNotAllowedTokenExchangeException(traceIdentifier));
                    }
                    break;
                case HttpStatusCode.BadRequest:
                    if (problemDetailsDetail == "Subject id already connected")
                    {
                        throw m_thirdPartyAuthExceptionHelper.LogException(
                            new SubjectIdAlreadyConnectedTokenExchangeException(traceIdentifier));
                    }
                    else if (problemDetailsDetail == "Not connected")
                    {
                        throw m_thirdPartyAuthExceptionHelper.LogException(
                            new NotConnectedTokenExchangeException(traceIdentifier));
                    }
                    break;
            }
            throw m_thirdPartyAuthExceptionHelper.LogException(
                new NotOkStatusCodeTokenExchangeException(response, traceIdentifier));
        }


        /// <summary>
        /// Resolves the user's authority, client id and scopes from account information, then
        /// returns the cached MSAL application for that client id, building and registering it on
        /// first use.
        /// </summary>
        protected async Task<ApplicationInformation> GetExternalIdentityProviderClientApp(string belnetorUserName)
        {
            var accountInfo = await this.AccountInformationHandler.GetAccountProviderDescription(belnetorUserName, CancellationToken.None).ConfigureAwait(false)
                ?? throw new HttpRequestException("Could not get account information.");

            var authority = accountInfo.Authority ?? throw new HttpRequestException("No authority information.");
            var clientId = accountInfo.ClientId ?? throw new HttpRequestException("No client id information.");

            {
                // The check and the insert happen under one lock, so two concurrent first calls
                // build only one application and register its cache once.
                lock (this.m_lockClientIdToApplication)
                {
                    if (!ClientIdToApplication.TryGetValue(clientId, out var result))
                    {
                        var publicClientApp = this.CreateBuilder(accountInfo.ClientId, authority).Build();
                        result = new(publicClientApp, accountInfo.Scopes);
                        ClientIdToApplication[clientId] = result;

                        this.CacheHelper.RegisterCache(publicClientApp.UserTokenCache);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Reports whether a Belnetor token can be obtained without interaction, using the cache
        /// when it matches the user; any failure is read as not signed in.
        /// </summary>
        public async Task<(bool status, string? userLoggedInName)> IsSignedIn(string user)
        {
            try
            {
                (string _, string externalUserName) = await this.GetBelnetorIdentityServerAccessTokenSilently(user, skipCache: false).ConfigureAwait(false);
                return (true, externalUserName);
            }
            catch (Exception)
            {
                return (false, null);
            }
        }

        /// <summary>
        /// Removes every MSAL account of the user's client application and clears TokenCache under
        /// the exchange lock. Failures are logged and swallowed, so if the application cannot be
        /// resolved or removal throws, the cached token is left in place.
        /// </summary>
        public async Task Logout(string userName)
        {
            try
            {
                using (await m_lockOneTokenRequestAtATime.LockAsync().ConfigureAwait(false))
                {
                    ApplicationInformation externalIdentityProviderClientApp = await GetExternalIdentityProviderClientApp(userName).ConfigureAwait(false);
                    List<IAccount> accounts = (await externalIdentityProviderClientApp.IdentityApplication.GetAccountsAsync().ConfigureAwait(false)).ToList();
                    foreach (IAccount account in accounts)
                    {
                        await externalIdentityProviderClientApp.IdentityApplication.RemoveAsync(account).ConfigureAwait(false);
                    }

                    this.TokenCache = new CachedValue<UserNameAndToken?>(default(UserNameAndToken?));
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Failed to get accounts for logout");
            }
        }

        /// <summary>
        /// Returns whether a problem should be reported, whether the user should be treated as
        /// logged off, and the current expiry time. Before TimeToValidate it returns the cached
        /// expiry with no work; after it, it forces a fresh exchange for the cached user, or for
        /// the configured user when the cache is empty.
        /// </summary>
        public async Task<(bool issueAnIssue, bool shouldBeLoggedOff, long expiresAt)> EarlyRenewalOfTokenIfNeeded()
        {
            var info = TokenCache.Value;
            var now = this.MonotonicClock.TickCount64;
            if (info is not null && info is not null)
            {
                if (info.Value.TimeToValidate >= now)
                {
                    return (false, false, info.Value.Expires);
                }
            }

            try
            {
                string name = info is not null && info is not null
                    ? info.Value.BelnetorUserName
                    : (await SettingsRepository.Load<IConnectorConfiguration>().ConfigureAwait(false)).UserName;
                await GetBelnetorIdentityServerAccessTokenSilently(name, skipCache: true).ConfigureAwait(false);
                UsageCounter.Increment("ThirdPartyLogin.BackgroundTokenRefreshSuceeded");
            }
            catch (Exception)
            {
                UsageCounter.Increment("ThirdPartyLogin.BackgroundTokenRefreshFailed");
                info = TokenCache.Value;
                if (info is not null && info is not null)
                {
                    return (true, false, info.Value.Expires);
                }
            }
            // Re-reads the cache after a refresh; a new entry whose renewal point is still ahead
            // is reported as healthy.
            info = TokenCache.Value;
            if (info is not null && info is not null)
            {
                if (info.Value.TimeToValidate >= now)
                {
                    return (false, false, info.Value.Expires);
                }
            }
            // Reached after a failed refresh with an empty cache, or when renewal is still due.
            // The user counts as logged off only if there is no entry or its hard expiry has
            // already passed.
            return (true, info is null || info.Value.Expires < now, long.MinValue);
        }

        /// <summary>
        /// Unlike HasCachedValidToken, this compares against the hard expiry, so a token past its
        /// renewal point but not yet expired still counts as present.
        /// </summary>
        protected (bool haveToken, string? username) GetCachedTokenInfo()
        {
            var info = TokenCache.Value;
            if (info is null || info is null)
            {
                return (false, null);
            }
            return (info.Value.Expires >= this.MonotonicClock.TickCount64, info.Value.ExternalUserName);
        }

        /// <summary>
        /// Uses the renewal point, strictly, so it turns false as soon as early renewal is due,
        /// even while the token is still usable.
        /// </summary>
        public bool HasCachedValidToken()
        {
            var info = TokenCache.Value;
            if (info is not null)
            {
                return info.Value.TimeToValidate > this.MonotonicClock.TickCount64;
            }
            return false;
        }

        public bool InvalidateToken(string token)
        {
            return false;
        }

        /// <summary>
        /// This returns the external token cached alongside the Belnetor token for the configured
        /// user. On a cache miss, a full exchange runs, so both tokens are stored together.
        /// </summary>
        async Task<string?> IExternalTokenProvider.GetExternalToken()
        {
            // The user name comes from the connector configuration, and the cached pair is used
            // only when it belongs to that user.
            var connectorConfiguration = await SettingsRepository.Load<IConnectorConfiguration>().ConfigureAwait(false);
            string userName = connectorConfiguration.UserName;
            try
            {
                var info = TokenCache.Value;
                if (info is not null && info is not null)
                {
                    if (info.Value.BelnetorUserName == userName)
                    {
                        return info.Value.ExternalToken;
                    }
                }

                // Same double-checked pattern as the Belnetor token path: a second read under the
                // lock avoids a duplicate exchange.
                using (await m_lockOneTokenRequestAtATime.LockAsync().ConfigureAwait(false))
                {
                    info = TokenCache.Value;
                    if (info is not null && info is not null)
                    {
                        if (info.Value.BelnetorUserName == userName)
                        {
                            return info.Value.ExternalToken;
                        }
                    }
                    var externalAuthenticationResult = await GetExternalAccessTokenSilently(userName, forceNewToken: false).ConfigureAwait(false);
                    // The exchange is run only for its side effect of caching both tokens; the
                    // Belnetor token it returns is not needed here.
                    await TryExchangeToken(userName, externalAuthenticationResult).ConfigureAwait(false);
                    return externalAuthenticationResult.AccessToken;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an interactive sign-in requirement, is logged and turned
                // into a null result.
                Logger.LogError(ex, "Failed to get external");
            }
            return null;
        }

        /// <summary>
        /// Asks TokenExchange/SchemeInfo for the named scheme without credentials or a bearer
        /// token, and deserializes the reply case-insensitively.
        /// </summary>
        public async Task<ExternalAuthenticatorInfo> GetSchemeDescriptionAsync(string scheme, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = await SendToTokenExchange(username: null, password: null, null!, "SchemeInfo", HttpMethod.Get, $"?schemeName={scheme}").ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                Logger.LogError($"Failed to get scheme description for scheme {scheme}. Status code: {response.StatusCode}");
                throw new HttpRequestException(FormattableString.Invariant($"Failed to get scheme description for scheme {scheme}. Status code: {response.StatusCode}"));
            }

            // Parse failures and a null result surface as HttpRequestException; cancellation is
            // excluded from the filter, so it propagates as it is.
            try
            {
                var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                using (StreamReader? reader = new StreamReader(stream, Encoding.UTF8))
                {
                    ExternalAuthenticatorInfo? scheme2 = await JsonSerializer.DeserializeAsync<ExternalAuthenticatorInfo>(stream, TheJsonSerializerOptions, cancellationToken).ConfigureAwait(false);

                    if (scheme2 is null)
                    {
                        throw new HttpRequestException("Failed to parse scheme response content");
                    }
                    return scheme2;
                }
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                Logger.LogError(ex, "Failed to parse scheme response");
                throw new HttpRequestException("Failed to parse scheme response content", ex);
            }
        }
    }
}
