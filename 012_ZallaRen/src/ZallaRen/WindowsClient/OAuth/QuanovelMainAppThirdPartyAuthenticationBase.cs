using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Clients.TokenExchange;
using ZallaRen.Common;
using ZallaRen.Common.Dtos;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Providers;
using ZallaRen.Settings2;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WindowsClient.OAuth.Exceptions;

using global::Unity;
using global::Unity.Resolution;

using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Broker;

namespace ZallaRen.WindowsClient.OAuth;

public abstract class QuanovelMainAppThirdPartyAuthenticationBase :
    ITokenProvider,
    ITokenProviderStatus,
    IExternalTokenProvider
{
#pragma warning disable SA1310 // Field names should not contain underscore
    protected const string GetTokenUrlQureryString = "?client_id=quanovel_mainapp&scope=quanovel_desktop_api.mainapp";
#pragma warning restore SA1310 // Field names should not contain underscore

    protected QuanovelMainAppThirdPartyAuthenticationBase(
        IWebConnectorProxySelector proxySelector,
        IAccountInformationHandler accountInformationHandler,
        ISettingsRepository settingsRepository,
        IMonotonicClock monotonicClock,
        IUsageCounter usageCounter,
        IResolver resolver,
        ILogger logger)
    {
        // Tokens from the authentication library are kept in a file under local application data.
        // The same helper serves every client application registered later.
        CacheHelper = new FileTokenCacheHelper(
            Path.Combine(PathUtilities.ExpandSpecialFolders("${LocalApplicationData}\\Quanovel Financial"), "id.bin"),
            "<token-cache-key>");

        AccountInformationHandler = accountInformationHandler;
        SettingsRepository = settingsRepository;
        MonotonicClock = monotonicClock;
        UsageCounter = usageCounter;
        m_resolver = resolver;
        m_proxySelector = proxySelector;
        Logger = logger;
        Handler = new JwtSecurityTokenHandler();
        ClientIdToApplication = new();
        TokenCache = new(default(UserNameAndToken?));
        m_thirdPartyAuthExceptionHelper = new ThirdPartyAuthExceptionHelper(logger);
    }

    protected virtual PublicClientApplicationBuilder CreateBuilder(string client, string authority)
        => PublicClientApplicationBuilder.Create(client)
            .WithAuthority(authority, validateAuthority: true)
            .WithDefaultRedirectUri()
            .WithBroker(new BrokerOptions(BrokerOptions.OperatingSystems.Windows));

    public record ApplicationInformation(IPublicClientApplication IdentityApplication, string[] Scopes);

    private Dictionary<string, ApplicationInformation> ClientIdToApplication { get; }

    public IAccountInformationHandler AccountInformationHandler { get; }
    public ISettingsRepository SettingsRepository { get; }
    public IMonotonicClock MonotonicClock { get; }
    private readonly object m_lockClientIdToApplication = new();

    protected ILogger Logger { get; }

    readonly AsyncLock m_lockOneTokenRequestAtATime = new();
    /// <summary>
    /// Gets an external token without user interaction. A broker account must already exist from an
    /// earlier interactive sign-in.
    /// </summary>
    public async Task<AuthenticationResult> GetExternalAccessTokenSilently(string belnetorUserName, bool forceNewToken, ApplicationInformation? externalIdentityProviderClientApp = null)
    {
        externalIdentityProviderClientApp ??= await GetExternalIdentityProviderClientApp(belnetorUserName).ConfigureAwait(false);

        var accounts = await externalIdentityProviderClientApp.IdentityApplication.GetAccountsAsync().ConfigureAwait(false);

        try
        {
            IAccount account;
            switch (accounts.Count())
            {
                case 0:
                    throw m_thirdPartyAuthExceptionHelper.LogException(new NoMsalAccountException());
                case 1:
                    account = accounts.First();
                    break;
                // With several broker accounts there is no telling which one is meant, so all of
                // them are removed. The next silent attempt then finds none and asks for
                // interactive sign-in.
                default:
                    foreach (var acc in accounts)
                        await externalIdentityProviderClientApp.IdentityApplication.RemoveAsync(acc).ConfigureAwait(false);

                    throw m_thirdPartyAuthExceptionHelper.LogException(
                        new NoMsalAccountException(),
                        "More than one account found, removing all and throwing.");
            }

            // A pending one-time force flag is merged into the request. It is cleared only after a
            // successful acquisition, so after a failure the next call forces again.
            forceNewToken |= m_forceNewTokenOnce;

            var result = await externalIdentityProviderClientApp.IdentityApplication
                .AcquireTokenSilent(externalIdentityProviderClientApp.Scopes, account)
                .WithForceRefresh(forceNewToken)
                .ExecuteAsync().ConfigureAwait(false);

            m_forceNewTokenOnce = false;

            return result;
        }
        catch (Exception e) when (e is MsalUiRequiredException or NoMsalAccountException)
        {
            throw new AuthenticationIssueException(
                AuthenticationIssueHint.NoHintWasReceived,
                "Interactive authentication required",
                e);
        }
    }

    protected bool m_forceNewTokenOnce;
    readonly ZallaRen.WindowsClient.OAuth.Exceptions.ThirdPartyAuthExceptionHelper m_thirdPartyAuthExceptionHelper;

    protected record struct UserNameAndToken(string BelnetorUserName, string BelnetorToken, string ExternalUserName, string ExternalToken, long TimeToValidate, long Expires);

    protected virtual async Task<(string belnetorToken, string username)> GetBelnetorIdentityServerAccessTokenSilently(string belnetorUserName, bool skipCache)
    {
        // Fast path without the lock. The check is repeated under the lock because another caller
        // may have filled the cache while this one waited.
        if (!skipCache
            && TokenCache.Value is ({ } belnetorUserName_, { } belnetorToken, var externalUserName, _, _, _) && belnetorUserName_ == belnetorUserName)
            return (belnetorToken, externalUserName);

        using (await m_lockOneTokenRequestAtATime.LockAsync().ConfigureAwait(false))
        {
            // Second check under the lock, so callers that were waiting reuse the token just
            // fetched instead of asking for another one.
            if (!skipCache
                && TokenCache.Value is ({ } cachedUserName, { } cachedToken, var cachedExternalUserName, _, _, _) && cachedUserName == belnetorUserName)
                return (cachedToken, cachedExternalUserName);

            // With skipCache set, the external provider is also forced to refresh, so the
            // background renewal gets a new external token and not a cached one.
            var externalAuthenticationResult = await GetExternalAccessTokenSilently(belnetorUserName, skipCache).ConfigureAwait(false);

            return (await TryExchangeToken(
                belnetorUserName,
                externalAuthenticationResult).ConfigureAwait(false),
                externalAuthenticationResult.Account.Username);
        }
    }

    protected async Task<string> TryExchangeToken(string belnetorUserName, AuthenticationResult externalAuthenticationResult)
    {
        // SetQuanovelAuthorityUri must have been called before any token exchange.
        if (m_tokenExchangeClient is null)
            throw new InvalidOperationException("Quanovel Authority Uri has not been set.");

        var strBelnetorToken = await m_tokenExchangeClient
            .ExchangeToken(
                belnetorUserName,
                externalAuthenticationResult.AccessToken,
                clientId: "quanovel_mainapp",
                scope: "quanovel_desktop_api.mainapp",
                CancellationToken.None)
            .ConfigureAwait(false);

        StoreBelnetorIdentityServerToken(strBelnetorToken, belnetorUserName, externalAuthenticationResult);
        return strBelnetorToken;
    }

    protected void StoreBelnetorIdentityServerToken(
        string strBelnetorToken,
        string belnetorUserName,
        AuthenticationResult externalAuthenticationResult)
    {
        var strExternalToken = externalAuthenticationResult.AccessToken;
        var externalUserName = externalAuthenticationResult.Account.Username;
        var now = MonotonicClock.TickCount64;

        JwtSecurityToken belnetorToken;
        try
        {
            belnetorToken = Handler.ReadJwtToken(strBelnetorToken);
        }
        catch (Exception e)
        {
            Logger.LogDebug(e, "Failed to read Belnetor token");
            throw;
        }

        JwtSecurityToken externalToken;
        try
        {
            externalToken = Handler.ReadJwtToken(strExternalToken);
        }
        catch (Exception e)
        {
            Logger.LogDebug(e, "Failed to read External token");
            throw;
        }

        var issuedAt = belnetorToken.IssuedAt;

        // Usable lifetime runs from the service token's issue time to whichever token expires
        // first, minus five minutes of margin. Example: issued 10:00, service token valid to
        // 11:00, external token valid to 10:45, gives 45 - 5 = 40 minutes.
        var tokenValidDuration =
            BelnetorMath.Min(belnetorToken.ValidTo, externalToken.ValidTo)
            - belnetorToken.IssuedAt
            - TimeSpan.FromMinutes(5);

        // Rejects a token pair that would be usable for less than the five-minute margin, so
        // nothing is cached for it.
        if (tokenValidDuration < TimeSpan.Zero)
        {
            Logger.LogError($"The expiration time of one of the tokens was below five minutes. belnetorToken.ValidTo:{belnetorToken.ValidTo} externalToken.ValidTo:{externalToken.ValidTo}");
            throw new ArgumentException("Token is expired or will expire in less than 5 minutes.");
        }

        var earlySlackDuration = new TimeSpan(tokenValidDuration.Ticks / 2);

        // Expiry is kept on the monotonic clock in milliseconds rather than as wall time, so it is
        // measured from now, not from the token's issue time.
        var expires = now + (long)tokenValidDuration.TotalMilliseconds;
        // Renewal becomes due after half the usable lifetime, but never more than four hours
        // before expiry. Example: 40 minutes usable means renewal after 20 minutes; 24 hours
        // usable means renewal 4 hours before expiry, at 20 hours.
        var timeToValidate = expires - (long)BelnetorMath.Min(TimeSpan.FromHours(4), earlySlackDuration).TotalMilliseconds;

        TokenCache =
            new CachedValue<UserNameAndToken?>(
                () => null,
                tokenValidDuration,
                new UserNameAndToken(belnetorUserName, strBelnetorToken, externalUserName, strExternalToken, timeToValidate, expires),
                MonotonicClock);
    }

    public async Task<(string authHeader, string sessionId)> FindToken()
    {
        var app = await SettingsRepository.Load<IConnectorConfiguration>().ConfigureAwait(false);

        string userName = app.UserName;

        try
        {
            var (token, _) = await GetBelnetorIdentityServerAccessTokenSilently(userName, skipCache: false).ConfigureAwait(false);
            return (token, null);
        }
        catch (MsalException e)
        {
            Logger.LogError(e, "Failed to get token silently");
            return (null, null);
        }
    }

    protected async Task<ApplicationInformation> GetExternalIdentityProviderClientApp(string belnetorUserName)
    {
        var thirdPartyInformation =
            await AccountInformationHandler.GetAccountProviderDescription(belnetorUserName, CancellationToken.None).ConfigureAwait(false)
            ?? throw new HttpRequestException("Could not get account information.");

        var authority = thirdPartyInformation.Authority
            ?? throw new HttpRequestException("No authority information.");

        var clientId = thirdPartyInformation.ClientId
            ?? throw new HttpRequestException("No client id information.");

        lock (m_lockClientIdToApplication)
        {
            // Each client id gets one client application, built under the lock. Its token cache is
            // registered with the file cache helper only when it is first created, which keeps the
            // registration to one per application.
            if (!ClientIdToApplication.TryGetValue(clientId, out var externalIdentityProviderClientApp))
            {
                var identityApplication =
                    CreateBuilder(thirdPartyInformation.ClientId, authority)
                    .Build();

                externalIdentityProviderClientApp = new(identityApplication, thirdPartyInformation.Scopes);
                ClientIdToApplication[clientId] = externalIdentityProviderClientApp;
                CacheHelper.RegisterCache(identityApplication.UserTokenCache);
            }

            return externalIdentityProviderClientApp;
        }
    }

    async Task<string?> IExternalTokenProvider.GetExternalToken()
    {
        var provider = await SettingsRepository.Load<IConnectorConfiguration>().ConfigureAwait(false);
        var userName = provider.UserName;
        try
        {
            // Same double-checked pattern as GetBelnetorIdentityServerAccessTokenSilently. The cache
            // is keyed on the configured user name, so an entry for another user is ignored.
            if (TokenCache.Value is ({ } belnetorUserName, _, _, { } externalToken, _, _) && belnetorUserName == userName)
                return externalToken;

            using (await m_lockOneTokenRequestAtATime.LockAsync().ConfigureAwait(false))
            {
                if (TokenCache.Value is ({ } belnetorUserName_, _, _, { } externalToken_, _, _) && belnetorUserName_ == userName)
                    return externalToken_;

                var externalAuthenticationResult = await GetExternalAccessTokenSilently(userName, forceNewToken: false).ConfigureAwait(false);
                // The exchange also stores both tokens in the cache, so later calls take the fast
                // path.
                await TryExchangeToken(userName, externalAuthenticationResult).ConfigureAwait(false);
                return externalAuthenticationResult.AccessToken;
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Failed to get external");
        }

        return null;
    }

    protected JwtSecurityTokenHandler Handler { get; }

    private FileTokenCacheHelper CacheHelper { get; }

    public bool InvalidateToken(string token)
    {
        return false;
    }

    public async Task<(bool ok, string loginName)> IsSignedIn(string user)
    {
        try
        {
            // Any failure counts as signed out, including network errors and a missing authority.
            var (_, externalUserName) = await GetBelnetorIdentityServerAccessTokenSilently(user, false).ConfigureAwait(false);
            return (true, externalUserName);
        }
        catch (Exception)
        {
            return (false, null);
        }
    }

    public async Task Logout(string userName)
    {
        try
        {
            using (await m_lockOneTokenRequestAtATime.LockAsync().ConfigureAwait(false))
            {
                // This runs under the request lock, so a token fetch cannot refill the cache while
                // accounts are being removed.
                var externalIdentityProviderClientApp = await GetExternalIdentityProviderClientApp(userName).ConfigureAwait(false);
                var accounts = (await externalIdentityProviderClientApp.IdentityApplication.GetAccountsAsync().ConfigureAwait(false)).ToList();

                foreach (var acc in accounts)
                    await externalIdentityProviderClientApp.IdentityApplication.RemoveAsync(acc).ConfigureAwait(false);

                // Replacing the cache drops the stored service and external tokens for every user,
                // not only the one signing out.
                TokenCache = new(default(UserNameAndToken?));
            }
        }
        catch (Exception e)
        {
#pragma warning disable CA2254 // Template should be a static expression
            Logger.LogError(e, $"Failed to get accounts for logout");
#pragma warning restore CA2254 // Template should be a static expression
        }
    }

    public async Task<(bool ok, bool isSignedIn, long secondsLeftBeforeExpiration)> EarlyRenewalOfTokenIfNeeded()
    {
        var cachedToken = TokenCache.Value;
        var now = MonotonicClock.TickCount64;

        // The token is still before its renewal time, so the caller keeps it and no network call
        // is made.
        if (cachedToken is { } && cachedToken.Value.TimeToValidate >= now)
            return (false, false, cachedToken.Value.Expires);

        // One early renewal attempt, it may be in vain but it won't block.
        try
        {
            var userName = cachedToken is { }
                ? cachedToken.Value.BelnetorUserName
                : (await SettingsRepository.Load<IConnectorConfiguration>().ConfigureAwait(false)).UserName;

            await GetBelnetorIdentityServerAccessTokenSilently(userName, skipCache: true).ConfigureAwait(false);
            UsageCounter.Increment("ThirdPartyLogin.BackgroundTokenRefreshSuceeded");
        }
        catch (Exception)
        {
            UsageCounter.Increment("ThirdPartyLogin.BackgroundTokenRefreshFailed");
            // When renewal fails but a cached token still exists, the caller keeps using it until
            // it expires.
            cachedToken = TokenCache.Value;
            if (cachedToken is { })
                return (true, false, cachedToken.Value.Expires);
        }

        cachedToken = TokenCache.Value;
        if (cachedToken is { } && cachedToken.Value.TimeToValidate >= now)
            return (false, false, cachedToken.Value.Expires);

        // No usable token is left. Failure mode means the cache is empty or already past expiry,
        // and long.MinValue stands for no expiry.
        return (true, cachedToken is not { } || cachedToken.Value.Expires < now, long.MinValue);
    }

    protected (bool isSignedIn, string username) GetCachedTokenInfo()
    {
        var cachedToken = TokenCache.Value;
        if (cachedToken is not { })
            return (false, null);

        // Signed-in here is judged against the hard expiry, not the renewal time.
        return (cachedToken.Value.Expires >= MonotonicClock.TickCount64, cachedToken.Value.ExternalUserName);
    }

    public bool HasCachedValidToken()
    {
        var cachedToken = TokenCache.Value;
        // Unlike GetCachedTokenInfo, this test uses the renewal time, so a token that is due for
        // renewal counts as not valid.
        return cachedToken is { } && cachedToken.Value.TimeToValidate > MonotonicClock.TickCount64;
    }

    protected CachedValue<UserNameAndToken?> TokenCache { get; set; }

    protected TokenExchangeClient? m_tokenExchangeClient;
    readonly IWebConnectorProxySelector m_proxySelector;
    readonly IResolver m_resolver;
    protected IUsageCounter UsageCounter { get; }

    public void SetQuanovelAuthorityUri(string uri)
    {
        // The exchange client is rebuilt only when the authority URI changes, so repeated calls
        // with the same URI keep the existing client.
        if (m_tokenExchangeClient?.QuanovelAuthorityUri != uri)
        {
            m_tokenExchangeClient = m_resolver.Resolve<TokenExchangeClient>(new ParameterOverride(
                "httpClientFunc",
                new Func<System.Net.Http.HttpClient>(
                    () => HttpClientFactory.CacheLevelDefault(
                        "quanovelmainappthirdpartyauthentication",
                        m_proxySelector.WebProxy))), new ParameterOverride(
                "quanovelAuthorityUri",
                uri));
        }
    }

    public Task<ExternalAuthenticatorInfo> GetSchemeDescriptionAsync(string scheme, CancellationToken cancellationToken)
    {
        if (m_tokenExchangeClient is null)
            throw new InvalidOperationException("Quanovel Authority Uri has not been set.");

        return m_tokenExchangeClient.GetSchemeDescriptionAsync(scheme, cancellationToken);
    }
}
