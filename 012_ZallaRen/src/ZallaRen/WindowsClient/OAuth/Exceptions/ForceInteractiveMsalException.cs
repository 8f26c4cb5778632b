/*
 * Declares an exception with no inner exception and no message.
 */
namespace ZallaRen.WindowsClient.OAuth.Exceptions
{
    public class ForceInteractiveMsalException : MsalExceptionBase

    {
        public ForceInteractiveMsalException() : base()
        {
        }
    }
}
