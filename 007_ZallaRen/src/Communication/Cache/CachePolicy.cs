using System;

namespace ZallaRen.Communication.Cache
{
    /// <summary>
    /// How long downloads under a cache policy name stay fresh in the cache; zero minutes keeps
    /// nothing fresh, so each use downloads again (a copy is still kept for a failed download).
    /// </summary>
    public sealed record CachePolicy(string Name, int MaxAgeMinutes)
    {
        public TimeSpan MaxAge => TimeSpan.FromMinutes(MaxAgeMinutes);

        public bool IsExpired(DateTime storedUtc, DateTime nowUtc) => storedUtc + MaxAge <= nowUtc;
    }
}
