using System.Threading;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.PasswordReset
{
    /// <summary>
    /// Asks the data server for a new, temporary password. The user cannot sign in at that point,
    /// so the request goes without a session.
    /// </summary>
    public sealed class PasswordResetHandler : IPasswordResetHandler
    {
        private const string PasswordResetPath = "PasswordReset";

        private readonly IWebConnector m_webConnector;

        public PasswordResetHandler(IWebConnector webConnector)
        {
            m_webConnector = webConnector;
        }

        /// <summary>
        /// Sends the request; an unknown user or an unreachable server is a <see cref="WebConnectorException"/>.
        /// </summary>
        public void RequestPasswordReset(string emailOrUserName)
        {
            var requestData = new RequestData("text/plain", emailOrUserName ?? string.Empty);
            using var response = m_webConnector.DownloadWithoutLoginAsync(PasswordResetPath, requestData, null, CancellationToken.None).GetAwaiter().GetResult();
            WebConnectorExtensions.ThrowOnError(response);
        }
    }
}
