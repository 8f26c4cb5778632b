using System;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// A download that failed: the server's error, a missing item or a local failure while loading it.
    /// </summary>
    public class DownloadException : Exception
    {
        public DownloadException(string message)
            : base(message)
        {
        }

        public DownloadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
