/*
 * Provides the shared base for the authentication exceptions below, built either empty or around a
 * caught exception.
 */
using System;
using Microsoft.Identity.Client;

namespace ZallaRen.WindowsClient.OAuth.Exceptions
{
    public abstract class MsalExceptionBase : ThirdPartyAuthException
    {
        protected MsalExceptionBase()
        {

        }

        /// <summary>
        /// Only an MsalUiRequiredException gets the interactive-authentication message; any other
        /// exception passes a null message.
        /// </summary>
        protected MsalExceptionBase(Exception exception)
            : base(exception, exception is MsalUiRequiredException ? "Interactive authentication required" : null)
        {
        }
    }
}
