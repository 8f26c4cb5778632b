using System;

namespace ZallaRen.FileStorage
{
    /// <summary>
    /// Flags: values combine with bitwise OR; Subscription is 2 and Watchlist is 4.
    /// </summary>
    [Flags]
    public enum DirectoryItemCapabilities
    {
        /// <summary>
        /// Zero means no capability, so HasFlag(None) is always true; test for it with equality.
        /// </summary>
        None = 0,

        /// <summary>
        /// Marks a directory as sharing capabilities.
        /// </summary>
        Subscription = 1 << 1,

        /// <summary>
        /// marks a directory as supporting watchlists/ watchtables.
        /// </summary>
        Watchlist = 1 << 2,

        /// <summary>
        /// Equals 6, both capabilities together.
        /// </summary>
        All = Subscription | Watchlist
    }
}
