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

        public DownloadResult(T data, DownloadItemCacheStatus cacheStatus)
            : this(data, null, cacheStatus, null)
        {
        }

        public DownloadResult(T data, DownloadItemCacheStatus cacheStatus, DateTime? lastModified)
            : this(data, null, cacheStatus, lastModified)
        {
        }

        /// <summary>
        /// A result that a cache may keep only when isCachingCapable is true.
        /// </summary>
        public DownloadResult(T data, DownloadItemCacheStatus cacheStatus, DateTime? lastModified, bool isCachingCapable)
            : this(data, null, cacheStatus, lastModified, isCachingCapable)
        {
        }

        public DownloadResult(T data, DownloadException downloadError, DownloadItemCacheStatus cacheStatus, DateTime? lastModified, bool isCachingCapable)
            : this(data, downloadError, cacheStatus, lastModified)
        {
            IsCachingCapable = isCachingCapable;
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

        public bool IsCachingCapable { get; } = true;

        /// <summary>
        /// The same outcome with the data converted; an error stays the error.
        /// </summary>
        public DownloadResult<TResult> With<TResult>(Func<T, TResult> convert) =>
            DownloadError != null
                ? new DownloadResult<TResult>(DownloadError)
                : new DownloadResult<TResult>(convert(Data), CacheStatus, LastModified, IsCachingCapable);

        /// <summary>
        /// This result's error as a result of another type (for a failed download).
        /// </summary>
        public DownloadResult<TResult> CastError<TResult>() =>
            new DownloadResult<TResult>(default, DownloadError, CacheStatus, LastModified, IsCachingCapable);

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

    /// <summary>
    /// Makes download results with the data's type inferred, and converts results that are still
    /// downloading.
    /// </summary>
    public static class DownloadResult
    {
        public static DownloadResult<T> Create<T>(T data) => new(data);

        public static DownloadResult<T> Create<T>(T data, DownloadItemCacheStatus cacheStatus) => new(data, cacheStatus);

        public static DownloadResult<T> Create<T>(T data, DownloadItemCacheStatus cacheStatus, DateTime? lastModified, bool isCachingCapable) =>
            new(data, cacheStatus, lastModified, isCachingCapable);

        public static async System.Threading.Tasks.Task<DownloadResult<TResult>> WithAsync<T, TResult>(this System.Threading.Tasks.Task<DownloadResult<T>> download, Func<T, TResult> convert) =>
            (await download.ConfigureAwait(false)).With(convert);

        /// <summary>
        /// The downloaded data, or a task that fails with the download error.
        /// </summary>
        public static async System.Threading.Tasks.Task<T> UnwrapDownloadResult<T>(this System.Threading.Tasks.Task<DownloadResult<T>> download) =>
            (await download.ConfigureAwait(false)).Result();

        public static async System.Threading.Tasks.Task<TResult> UnwrapDownloadResult<T, TResult>(this System.Threading.Tasks.Task<DownloadResult<T>> download)
            where T : TResult =>
            (await download.ConfigureAwait(false)).Result();
    }
}
