using System;

namespace ZallaRen.Communication
{
    /// <summary>
    /// Downloaded content with where it came from and when it was last changed on the server.
    /// Disposing it disposes the content, so a stream read from it closes with it.
    /// </summary>
    public sealed record DownloadData<T>(T Data, DownloadItemCacheStatus CacheStatus, DateTime? LastModified) : IDisposable
    {
        public void Dispose() => (Data as IDisposable)?.Dispose();
    }
}
