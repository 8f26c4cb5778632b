using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Logging;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// A connector for users who sign in through an external account provider: each request
    /// carries the access token that the token provider holds, instead of a session of the
    /// connector's own sign-in; a token the server refuses is handed back to the provider once.
    /// </summary>
    public class AccessTokenWebConnector : WebConnector
    {
        private readonly ITokenProvider m_tokenProvider;

        public AccessTokenWebConnector(Func<IConnectorConfiguration> configuration, WebConnectorRequestor requestor, ITokenProvider tokenProvider, ILogger logger)
            : base(configuration, requestor, logger)
        {
            m_tokenProvider = tokenProvider;
        }

        protected override async Task<(string Authorization, string SessionId)> FindCredentials(CancellationToken cancellationToken)
        {
            var (authHeader, sessionId) = await m_tokenProvider.FindToken().ConfigureAwait(false);
            if (string.IsNullOrEmpty(authHeader))
            {
                throw new WebConnectorException(HttpStatusCode.Unauthorized, "Not signed in with the account provider.");
            }
            return (authHeader, sessionId);
        }

        protected override void InvalidateCredentials(string authorization, string sessionId)
        {
            m_tokenProvider.InvalidateToken(authorization);
        }
    }
}
