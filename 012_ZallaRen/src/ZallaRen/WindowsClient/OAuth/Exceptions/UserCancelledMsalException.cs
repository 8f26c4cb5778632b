/*
 * Declares an exception built without an inner exception or message.
 */
namespace ZallaRen.WindowsClient.OAuth.Exceptions
{
    public class UserCancelledMsalException : MsalExceptionBase
    {
        public UserCancelledMsalException() : base()
        {
        }
    }
}
