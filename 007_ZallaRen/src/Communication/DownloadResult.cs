using System;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication
{
    /// <summary>
    /// The outcome of downloading one item: its data, or the error that kept it from being loaded,
    /// with where it came from.
    /// </summary>
    public class DownloadResult<T>
    {
        public DownloadResult(T data)
            : this(data, null, DownloadItemCacheStatus.Unknown, null)
        {
        }

        public DownloadResult(DownloadException downloadError)
            : this(default, downloadError, DownloadItemCacheStatus.Unknown, null)
        {
        }

        public DownloadResult(T data, DownloadException downloadError)
            : this(data, downloadError, DownloadItemCacheStatus.Unknown, null)
        {
        }

        public DownloadResult(T data, DownloadItemCacheStatus cacheStatus, DateTime? lastModified)
            : this(data, null, cacheStatus, lastModified)
        {
        }

        public DownloadResult(T data, DownloadException downloadError, DownloadItemCacheStatus cacheStatus, DateTime? lastModified)
        {
            Data = data;
            DownloadError = downloadError;
            CacheStatus = cacheStatus;
            LastModified = lastModified;
        }

        public T Data { get; }

        public DownloadException DownloadError { get; }

        public DownloadItemCacheStatus CacheStatus { get; }

        public DateTime? LastModified { get; }

        /// <summary>
        /// True when the download succeeded; gives the data or the error.
        /// </summary>
        public bool Result([MaybeNullWhen(false)] out T data, [NotNullWhen(false)] out DownloadException downloadError)
        {
            data = Data;
            downloadError = DownloadError;
            return downloadError == null;
        }

        /// <summary>
        /// The data, or throws the download error.
        /// </summary>
        public T Result() => Result(error => error);

        /// <summary>
        /// The data, or throws the exception that createException makes from the download error.
        /// </summary>
        public T Result(Func<DownloadException, Exception> createException)
        {
            if (DownloadError != null)
            {
                throw createException(DownloadError);
            }

            return Data;
        }

        /// <summary>
        /// The data, or throws a download error that says what failed, with the error as its cause.
        /// </summary>
        public T Result(string message) => Result(error => new DownloadException(message + " " + error.Message, error));

        public override string ToString() => DownloadError != null ? "Error: " + DownloadError.Message : $"{CacheStatus}: {Data}";
    }
}
