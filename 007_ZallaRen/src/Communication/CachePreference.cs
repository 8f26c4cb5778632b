using System;

namespace ZallaRen.Communication
{
    /// <summary>
    /// How a request may use the data cache. <see cref="DownloadIfExpired"/> serves a cached copy
    /// while its cache lifetime lasts; <see cref="DownloadIfOlder"/> carries the time of the request
    /// as <see cref="Cutoff"/>, so a copy cached before it is downloaded again; <see cref="AvoidCache"/>
    /// always downloads.
    /// </summary>
    public readonly record struct CachePreference
    {
        private enum Kind
        {
            DownloadIfExpired,
            DownloadIfOlder,
            AvoidCache,
        }

        private readonly Kind m_kind;

        private CachePreference(Kind kind, DateTime? cutoff)
        {
            m_kind = kind;
            Cutoff = cutoff;
        }

        /// <summary>
        /// Cached copies stored before this time are not used; null when any unexpired copy will do.
        /// </summary>
        public DateTime? Cutoff { get; }

        public static CachePreference DownloadIfExpired => new(Kind.DownloadIfExpired, null);

        public static CachePreference DownloadIfOlder => new(Kind.DownloadIfOlder, DateTime.UtcNow);

        public static CachePreference AvoidCache => new(Kind.AvoidCache, null);

        public override string ToString() => Cutoff is { } cutoff ? $"{m_kind} {cutoff:O}" : m_kind.ToString();
    }
}
