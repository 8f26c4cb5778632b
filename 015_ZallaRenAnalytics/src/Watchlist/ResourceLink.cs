/*
 * Immutable pair of a link and the description text shown with it.
 */
using System;

namespace ZallaRen.Analytics.Watchlist
{
    public sealed class ResourceLink
    {
        public Uri Uri { get; }
        public String Description { get; }

        public ResourceLink(Uri uri, String description)
        {
            Uri = uri;
            Description = description;
        }
    }
}
