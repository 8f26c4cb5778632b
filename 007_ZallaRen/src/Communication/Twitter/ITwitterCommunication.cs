/*
 * Wraps Twitter OAuth access: the token from GetRequestToken feeds GetAuthorizationUrl and,
 * together with the verifier, RegisterAccess; other members forget access, check credentials and
 * count characters.
 */
using System;
using System.Threading.Tasks;

namespace ZallaRen.Communication.Twitter
{
    public interface ITwitterCommunication
    {
        Task<bool> HasRegisteredAccess();

        Task ForgetRegistration();

        Task<OAuthRequestToken> GetRequestToken();

        Uri GetAuthorizationUrl(OAuthRequestToken requestToken);

        Task RegisterAccess(OAuthRequestToken requestToken, string verifier);

        /// <summary>
        /// Sends a status with a user name and PNG image bytes.
        /// </summary>
        Task<string> SendTweet(string status, string userName, byte[] pngImage);

        Task<TwitterUserInformation> VerifyCredentials();

        Task<TwitterCharacterCounter> GetCharacterCounter();
    }
}
