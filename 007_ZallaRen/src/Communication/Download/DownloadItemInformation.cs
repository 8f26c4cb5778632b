namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// One item to download: its id (the server path and query that fetch it), whether the cache
    /// must be passed by, the cache policy that decides how long a copy lives, and the request
    /// context it was asked for in.
    /// </summary>
    public class DownloadItemInformation
    {
        public DownloadItemInformation(string id, bool avoidCache, string cachePolicyName, WebRequestContext requestContext)
        {
            Id = id;
            AvoidCache = avoidCache;
            CachePolicyName = cachePolicyName;
            RequestContext = requestContext;
        }

        public string Id { get; }

        public bool AvoidCache { get; }

        public string CachePolicyName { get; }

        public WebRequestContext RequestContext { get; }

        /// <summary>
        /// The time of the copy that the client holds, when it asks the server to send the item
        /// only if it changed since; null asks unconditionally.
        /// </summary>
        public System.DateTime? ConditionalTime { get; set; }

        /// <summary>
        /// <see cref="ConditionalTime"/> in seconds since 1970 (UTC), as the server takes it.
        /// </summary>
        public long? ToUnixTimeStamp() => ConditionalTime is System.DateTime time ? new System.DateTimeOffset(time.ToUniversalTime()).ToUnixTimeSeconds() : null;

        public override string ToString() => Id;
    }
}
