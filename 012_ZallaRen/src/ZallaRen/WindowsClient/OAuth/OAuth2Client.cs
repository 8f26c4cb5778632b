using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;
using ZallaRen.Common.Dtos;
using Microsoft.Identity.Client;

namespace ZallaRen.WindowsClient.OAuth
{
    /// <summary>
    /// OAuth2 Client wrapper around MSAL.NET - don't use MSAL directly; use this class instead
    /// </summary>
    public class OAuth2Client : ITokenProvider, ITokenProviderStatus
    {
        #region Instance level variables
        /// <summary>
        /// Built once in the constructor and never replaced, so authority, client id and the cache
        /// registration stay fixed for the object's lifetime.
        /// </summary>
        private readonly IPublicClientApplication m_clientApp;

        #endregion // Instance level variables

        /// <summary>
        /// Constructs an OAuth2Client based upon the provided configuration.
        /// </summary>
        /// <param name="authorityUri">The OAuth2 authority.</param>
        /// <param name="clientId">The client Id.</param>
        /// <param name="scopes">The scopes to be used.</param>
        /// <exception cref="MsalException">Exceptions are thrown if the <see cref="IPublicClientApplication"/> cannot be constructed.</exception>
        public OAuth2Client(
            string authorityUri,
            string clientId,
            string[] scopes
        ) : this(
                authorityUri,
                clientId,
                scopes,
                null
            )
        {

        }

        /// <summary>
        /// Constructs an OAuth2Client based upon the provided configuration.
        /// </summary>
        /// <param name="authorityUri">The OAuth2 authority.</param>
        /// <param name="clientId">The client Id.</param>
        /// <param name="scopes">The scopes to be used.</param>
        /// <param name="cachePath">The path where the token is cached between usages</param>
        /// <param name="cacheAdditionalEntropyBase64">The additional entropy for the encryption of the cache (m_cachePath)</param>
        /// <exception cref="MsalException">Exceptions are thrown if the <see cref="IPublicClientApplication"/> cannot be constructed.</exception>
        public OAuth2Client(
            string authorityUri,
            string clientId,
            string[] scopes,
            string cachePath,
            string cacheAdditionalEntropyBase64
        ) : this(
                authorityUri,
                clientId,
                scopes,
                cachePath,
                cacheAdditionalEntropyBase64,
                null              
            )
        {

        }

        /// <summary>
        /// Constructs an OAuth2Client based upon the provided configuration.
        /// </summary>
        /// <param name="authorityUri">The OAuth2 authority.</param>
        /// <param name="clientId">The client Id.</param>
        /// <param name="scopes">The scopes to be used.</param>
        /// <param name="cachePath">The path where the token is cached between usages</param>
        /// <param name="cacheAdditionalEntropyBase64">The additional entropy for the encryption of the cache (m_cachePath)</param>
        /// <param name="onBuildClient">Custom callback that allows clients to take control over <see cref="PublicClientApplicationBuilder"/> construction.</param>
        /// <exception cref="MsalException">Exceptions are thrown if the <see cref="IPublicClientApplication"/> cannot be constructed.</exception>
        protected OAuth2Client(
            string authorityUri,
            string clientId,
            string[] scopes,
            string cachePath,
            string cacheAdditionalEntropyBase64,
            Action<PublicClientApplicationBuilder, BrokerOptions> onBuildClient
        ) : this(
                authorityUri,
                clientId,
                scopes,
                onBuildClient                                
            )
        {
            // Runs after the chained constructor has built m_clientApp, so the user token cache
            // exists by the time it is handed to the file cache helper.
            var cache = new FileTokenCacheHelper(cachePath, cacheAdditionalEntropyBase64);
            cache.RegisterCache(m_clientApp.UserTokenCache);
        }

        /// <summary>
        /// Constructs an OAuth2Client based upon the provided configuration.
        /// </summary>
        /// <param name="authorityUri">The OAuth2 authority.</param>
        /// <param name="clientId">The client Id.</param>
        /// <param name="scopes">The scopes to be used.</param>
        /// <param name="onBuildClient">Custom callback that allows clients to take control over <see cref="PublicClientApplicationBuilder"/> construction.</param>
        /// <exception cref="MsalException">Exceptions are thrown if the <see cref="IPublicClientApplication"/> cannot be constructed.</exception>
        protected OAuth2Client(
            string authorityUri,
            string clientId,
            string[] scopes,
            Action<PublicClientApplicationBuilder, BrokerOptions> onBuildClient
        )
        {
            // Scopes is stored as the given array reference and used for every silent and
            // interactive request.
            Scopes = scopes;
            // Broker options are created for Windows and passed to the callback, which decides
            // whether and how they are applied to the builder.
            var brokerOptions = new BrokerOptions(BrokerOptions.OperatingSystems.Windows);
            var builder = PublicClientApplicationBuilder
                .Create(clientId)
                .WithExperimentalFeatures()
                .WithOidcAuthority(authorityUri)
                .WithRedirectUri("http://localhost");

            // Invoked before Build so the callback can still change the builder; a null callback
            // keeps the default localhost redirect and OIDC authority.
            onBuildClient?.Invoke(builder, brokerOptions);

            m_clientApp = builder.Build();
        }
        #region Fields

        /// <summary>
        /// Reads back from the built application, so it reflects any change the build callback made
        /// to the authority.
        /// </summary>
        public string AuthorityUri => m_clientApp.Authority;
        public string ClientId => m_clientApp.AppConfig.ClientId;
        public string[] Scopes { get; }

        #endregion // Fields
        #region Public methods

        /// <summary>
        /// Unconditionally attempts to acquire an OAuth2 token silently and return it to the client.
        /// </summary>
        /// <returns>OAuth2 token on success, null or MsalException on failure.</returns>
        /// <exception cref="MsalException">Exceptions are thrown on failure to acquire a token.</exception>
        public async Task<AuthenticationResult> AcquireTokenSilentAsync(CancellationToken ct = default)
        {
            // With no cached account, firstAccount is null and the silent call fails with
            // MsalUiRequiredException, which ends as a null result here.
            var firstAccount = await GetFirstAccount().ConfigureAwait(false);
            try
            {
                return await m_clientApp.AcquireTokenSilent(Scopes, firstAccount).ExecuteAsync(ct).ConfigureAwait(false);
            }
            catch (MsalUiRequiredException)
            {
                // Only the "user interaction needed" case maps to null; every other MsalException
                // still propagates to the caller.
                return null;
            }
        }

        /// <summary>
        /// Unconditionally attempts to acquire an OAuth2 token interactively and return it to the client.
        /// </summary>
        /// <returns>OAuth2 token on success, null or MsalException on failure.</returns>
        /// <exception cref="MsalException">Exceptions are thrown on failure to acquire a token.</exception>
        public async Task<AuthenticationResult> AcquireTokenInteractiveAsync(CancellationToken ct = default)
        {
            return await InnerAcquireTokenInteractiveAsync(null, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Unconditionally attempts to acquire an OAuth2 token interactively and return it to the client.
        /// </summary>
        /// <returns>OAuth2 token on success, null or MsalException on failure.</returns>
        /// <exception cref="MsalException">Exceptions are thrown on failure to acquire a token.</exception>
        protected async Task<AuthenticationResult> InnerAcquireTokenInteractiveAsync(
            Action<AcquireTokenInteractiveParameterBuilder> onBuild,
            CancellationToken ct
        )
        {
            // Silent acquisition is tried first so a cached or refreshable token avoids showing a
            // login window.
            var firstAccount = await GetFirstAccount().ConfigureAwait(false);
            try
            {
                return await m_clientApp.AcquireTokenSilent(Scopes, firstAccount).ExecuteAsync(ct).ConfigureAwait(false);
            }
            catch (MsalUiRequiredException)
            {
                // The first cached account, possibly null, is passed as the login hint; onBuild
                // runs last so it can override any setting made here.
                var interactiveAuthBuilder = m_clientApp.AcquireTokenInteractive(Scopes)
                    .WithAccount(firstAccount);

                onBuild?.Invoke(interactiveAuthBuilder);

                return await interactiveAuthBuilder.ExecuteAsync(ct).ConfigureAwait(false);
            }

        }
        /// <summary>
        /// Clears the token from the OAuth2 token cache for the current user - added to MSALs cache by <see cref="AcquireTokenInteractiveAsync"/>
        /// </summary>
        public async Task ClearCacheAsync()
        {
            // With no cached account, null is passed to RemoveAsync.
            var account = await GetFirstAccount().ConfigureAwait(false);
            await m_clientApp.RemoveAsync(account).ConfigureAwait(false);
        }

        #endregion // Public methods
        #region Private methods



        /// <summary>
        /// Gets the first <see cref="IAccount"/> on the authenticated account on the user. This will only return access tokens that are part of the authenticated resource,
        /// as defined by the configured <see cref="Scopes"/>
        /// </summary>
        /// <returns>First application account.</returns>
        private async Task<IAccount> GetFirstAccount()
        {
            var accounts = await m_clientApp.GetAccountsAsync().ConfigureAwait(false);

            // Only the first account is used; when several users are cached, the others are
            // ignored by every method in this class.
            return accounts.FirstOrDefault();
        }

        #endregion // Private methods

        /// <summary>
        /// The explicit ITokenProviderStatus and ITokenProvider members below all throw
        /// NotSupportedException, so this class can only be used through its public MSAL-based
        /// methods.
        /// </summary>
        Task<(bool ok, string loginName)> ITokenProviderStatus.IsSignedIn(string? user)
        {
            throw new NotSupportedException();
        }

        Task<ExternalAuthenticatorInfo> ITokenProviderStatus.GetSchemeDescriptionAsync(string scheme, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        Task<(bool ok, bool isSignedIn, long secondsLeftBeforeExpiration)> ITokenProviderStatus.EarlyRenewalOfTokenIfNeeded()
        {
            throw new NotSupportedException();
        }

        void ITokenProviderStatus.SetQuanovelAuthorityUri(string uri)
        {
            throw new NotSupportedException();
        }

        Task<(string authHeader, string sessionId)> ITokenProvider.FindToken()
        {
            throw new NotSupportedException();
        }

        bool ITokenProvider.InvalidateToken(string token)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always reports no cached valid token.
        /// </summary>
        public bool HasCachedValidToken()
        {
            return false;
        }
    }

}
