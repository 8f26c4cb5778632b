/*
 * Wraps a library MsalException, so it gets the base class's message choice.
 */
using Microsoft.Identity.Client;

namespace ZallaRen.WindowsClient.OAuth.Exceptions
{
    public class MsalExceptionException : MsalExceptionBase
    {
        public MsalExceptionException(MsalException msalException)
            : base(msalException)
        {
        }

    }
}
