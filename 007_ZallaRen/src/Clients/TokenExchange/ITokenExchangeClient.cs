using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Dtos;

namespace ZallaRen.Clients.TokenExchange
{
	/// <summary>
	/// Client for the service that provides access tokens for users, that would
	/// either be logged in through the service if their authentication
	/// scheme is native, or would be logged in with an access token transferred
	/// from a 3rd party authentication scheme.
	/// </summary>
	public interface ITokenExchangeClient
	{
        /// <summary>
        /// Gets a fresh access token for a user that is logged in
        /// with a 3rd party authentication scheme (e.g.: certificate), by
        /// first returning a new, valid token for the 3rd party service, and transfers
        /// it to the token exchange service. Only applicable to certificate-type 
        /// (i.e.: not password-based) authenticatio type of the Belnetor user.
        /// </summary>
        /// <param name="belnetorUserName">Name of the Belnetor user</param>
        /// <param name="thirdPartyAccessToken">Access token received from the 3rd-party authentication service</param>
        /// <param name="clientId">An id that identifies the service that asks the access token (not a person).
        /// The token service might be able to return cached tokens according to this id.</param>
        /// <param name="scope">The list of requested scopes
        /// (see: https://oauth.net/2/access-tokens/#unpacking-access-tokens-to-get-meta-information)
        /// </param>
        /// <param name="cancellationToken">Cancellation token</param>
		Task<string> ExchangeToken(string belnetorUserName, string thirdPartyAccessToken, string clientId, string scope, CancellationToken cancellationToken = default);

		/// <summary>
		/// Gets the description of a specific authentication provider, that
		/// identifies access point to the token exchange service, that is invoked when
        /// retrieving an access token for <paramref name="clientId"/>.
		/// </summary>
		/// <param name="providerShortName">Name of the provider</param>
		/// <param name="clientId">An id that identifies the service that asks the access token (not a person).
		/// The token service might be able to return cached tokens according to this id.</param>
		/// <param name="cancellationToken">Cancellation token</param>
		Task<ExternalAuthenticatorInfo> GetSchemeDescriptionAsync(string providerShortName, string clientId, CancellationToken cancellationToken = default);

		/// <summary>
		/// Gets the description of the authentication provider, that
		/// identifies access point to the token exchange service for a specific user
		/// </summary>
		/// <param name="username">The user's full name, e.g.: "domain\user"</param>
		/// <param name="cancellationToken">Cancellation token</param>
		Task<ExternalAuthenticatorInfo> GetSchemeDescriptionFromUsernameAsync(string username, CancellationToken cancellationToken = default);
	}
}
