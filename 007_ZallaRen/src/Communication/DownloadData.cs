using System;

namespace ZallaRen.Communication
{
    /// <summary>
    /// Downloaded content with where it came from and when it was last changed on the server.
    /// </summary>
    public sealed record DownloadData<T>(T Data, DownloadItemCacheStatus CacheStatus, DateTime? LastModified);
}
