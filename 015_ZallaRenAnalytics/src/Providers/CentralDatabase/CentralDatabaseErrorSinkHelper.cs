using System;
using ZallaRen.Common;
using ZallaRen.Communication.Download;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    /// <summary>
    /// Reports a central database request that failed before the server answered (the in-house
    /// series uploads of the add-ins): a fault the user can mend (a user error, or access the
    /// account lacks) as a user error, any other as an error.
    /// </summary>
    public static class CentralDatabaseErrorSinkHelper
    {
        public static void SinkErrorAppropriately(IErrorSink errorSink, DownloadException downloadError)
        {
            for (Exception? exception = downloadError; exception != null; exception = exception.InnerException)
            {
                if (exception is UserErrorException or UnauthorizedAccessException)
                {
                    errorSink.ReportUserError(exception);
                    return;
                }
            }

            errorSink.ReportError(downloadError);
        }
    }
}
