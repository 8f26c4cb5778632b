/*
 * Wraps any exception into the shared base type, keeping it as inner.
 */
using System;

namespace ZallaRen.WindowsClient.OAuth.Exceptions
{
    public class UnexpectedExceptionDuringMsalOperationException : MsalExceptionBase
    {
        public UnexpectedExceptionDuringMsalOperationException(Exception innerException) : base(innerException)
        {
        }
    }
}
