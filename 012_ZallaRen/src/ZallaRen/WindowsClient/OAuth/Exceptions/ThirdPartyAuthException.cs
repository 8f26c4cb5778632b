using System;

namespace ZallaRen.WindowsClient.OAuth.Exceptions
{
    /// <summary>
    /// A sign-in with a third-party identity provider failed; the inner exception holds the
    /// provider's own error.
    /// </summary>
    public abstract class ThirdPartyAuthException : Exception
    {
        protected ThirdPartyAuthException()
        {
        }

        protected ThirdPartyAuthException(Exception innerException, string message)
            : base(message ?? innerException?.Message, innerException)
        {
        }
    }
}
