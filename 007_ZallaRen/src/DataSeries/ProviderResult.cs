/*
 * Wraps a `DownloadResult` together with a flag telling callers not to cache it. The extra
 * constructors and the static `Create` helper build the wrapped result either from a download
 * exception or from data plus cache status and last-modified time.
 */
using System;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    public sealed record ProviderResult<T>(ZallaRen.Communication.DownloadResult<T> Result, bool DoNotCache = false)
        where T : class
    {
        /// <summary>
        /// Results built from an exception always carry `DoNotCache` false.
        /// </summary>
        public ProviderResult(ZallaRen.Communication.Download.DownloadException ex)
            : this(new DownloadResult<T>(ex), false)
        {
        }

        public ProviderResult(T data, DownloadItemCacheStatus cacheStatus, DateTime? lastModified, bool doNotCache = false)
            : this(new DownloadResult<T>(data, cacheStatus, lastModified), doNotCache)
        {
        }
    }

    public static class ProviderResult
    {
        public static ProviderResult<T> Create<T>(T data, DownloadItemCacheStatus cacheStatus, DateTime? lastModified, bool doNotCache = false)
            where T : class => new ProviderResult<T>(new DownloadResult<T>(data, cacheStatus, lastModified), doNotCache);
    }
}
