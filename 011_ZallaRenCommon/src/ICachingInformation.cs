using System;

namespace ZallaRen.Common
{
    /// <summary>
    /// Defines the caching information for a repository item.
    /// </summary>
    public interface ICachingInformation
    {
        /// <summary>
        /// Gets the name of the cache policy. Can be <see langword="null"/>.
        /// </summary>
        string CachePolicyName { get; }

        /// <summary>
        /// Gets the time the item was last modified. Can be <see langword="null"/>.
        /// </summary>
        DateTime? LastModified { get; }
    }
}
