using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Dtos;

namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// Provides access to the state of asynchronous token acquisition process (e.g. login processs)
	/// </summary>
	public interface ITokenProviderStatus
	{
		/// <summary>
		/// Returns if the given user is signed in with a token provider that requires via asynchronous
		/// process (redirections, turning on a device for MFA, etc.). If anonymous access is used and
		/// the Belnetor Connector configuration's UserName is empty, the call still succeeds, but token
		/// will not be available.
		/// </summary>
		Task<(bool ok, string loginName)> IsSignedIn(string user);

		/// <summary>
		/// Describes the scheme that the token provider intends to use for authentication.
		/// </summary>
		Task<ExternalAuthenticatorInfo> GetSchemeDescriptionAsync(string scheme, CancellationToken cancellationToken);

		/// <summary>
		/// Ensures that there is a signed-in user that relies on an access token received during an asynchronous
		/// authentication process (e.g. that redirects to a URL)
		/// </summary>
		/// <returns>
		/// ok: the provided combination of options resulted in a logged-in user
		/// isSignedIn: is a user already signed in
		/// secondsLeftBeforeExpiration: if the token was renewed, how long will it remain valid
		/// </returns>
		Task<(bool ok, bool isSignedIn, long secondsLeftBeforeExpiration)> EarlyRenewalOfTokenIfNeeded();

        /// <summary>
        /// Determines whether a valid token is cached.
        /// </summary>
        /// <returns><c>true</c> if exists cached token; otherwise <c>false</c></returns>
        bool HasCachedValidToken();

		/// <summary>
		/// Specifies the SSO portal URL, that the connector will use to redirect the user to the proper loginpage
		/// </summary>
		/// <param name="uri"></param>
		void SetQuanovelAuthorityUri(string uri);
	}
}
