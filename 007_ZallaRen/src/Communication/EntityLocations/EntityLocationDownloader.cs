/*
 * Fetches in one request where each given name sits in the browse tree, and returns an
 * EntityLocationDefinitionCollection in the order the names were given. Download builds the
 * request with DownloadLocations and gets back one XML answer. Find then picks each name's
 * location element and folds its path elements into TreePathDefinition chains. The shorter
 * overloads wrap a single name in an array and pass no request context or cancellation. The whole
 * result fails as soon as the request fails, or as soon as any one name has no location or carries
 * an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.EntityLocations
{
    /// <summary>
    /// Asks the server where entities stand in the browse tree (EntityLocations?ids=a;b), one
    /// request for all the names: per name its paths from a root down to the nodes that hold it, or
    /// the error that the server gives for it.
    /// </summary>
    public sealed class EntityLocationDownloader : IEntityLocationDownloader
    {
        private readonly IDownloadAndDeserialize m_downloadAndDeserialize;

        public EntityLocationDownloader(IDownloadAndDeserialize downloadAndDeserialize)
        {
            m_downloadAndDeserialize = downloadAndDeserialize;
        }

        public Task<DownloadResult<EntityLocationDefinitionCollection>> Download(string primaryName, CachePreference cachePreference) =>
            Download(new[] { primaryName }, cachePreference, null!, CancellationToken.None);

        public Task<DownloadResult<EntityLocationDefinitionCollection>> Download(string primaryName, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken) =>
            Download(new[] { primaryName }, cachePreference, requestContext, cancellationToken);

        public Task<DownloadResult<EntityLocationDefinitionCollection>> Download(IReadOnlyCollection<string> primaryNames, CachePreference cachePreference) =>
            Download(primaryNames, cachePreference, null!, CancellationToken.None);

        public async Task<DownloadResult<EntityLocationDefinitionCollection>> Download(IReadOnlyCollection<string> primaryNames, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            var answer = await DownloadLocations(m_downloadAndDeserialize, "EntityLocations", primaryNames, cachePreference, requestContext, cancellationToken).ConfigureAwait(false);
            // A failed request fails every name at once, and no name is looked up.
            if (!answer.Result(out var locations, out var error))
            {
                return new DownloadResult<EntityLocationDefinitionCollection>(error);
            }

            var collection = new EntityLocationDefinitionCollection();
            // Walks the asked names, not the answer. So the collection follows the caller's order,
            // a name asked twice is added twice, and the first missing or failed name aborts with
            // its error even if the others resolved.
            foreach (var name in primaryNames)
            {
                if (!Find(locations, name).Result(out var location, out error))
                {
                    return new DownloadResult<EntityLocationDefinitionCollection>(error);
                }
                collection.Add(location);
            }
            // The cache status and last-modified time come from the single answer that all names
            // share.
            return new DownloadResult<EntityLocationDefinitionCollection>(collection, answer.CacheStatus, answer.LastModified);
        }

        /// <summary>
        /// The server's answer for the names: a location element for each, by its name.
        /// </summary>
        internal static Task<DownloadResult<XElement>> DownloadLocations(IDownloadAndDeserialize downloadAndDeserialize, string request, IEnumerable<string> names,
            CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            // Each name is escaped before joining, so a ';' inside a name becomes %3B and cannot
            // split it. For example, names "A b" and "C" give "EntityLocations?ids=A%20b;C".
            var path = request + "?ids=" + string.Join(";", names.Select(Uri.EscapeDataString));
            return downloadAndDeserialize.Download<XElement>(path, null!, null!, null!, WellKnownCachePolicyNames.Entity, cachePreference, requestContext, cancellationToken);
        }

        /// <summary>
        /// The paths of one name in the answer, each path a list of node descriptions from the root.
        /// </summary>
        internal static DownloadResult<EntityLocationDefinition> Find(XElement locations, string name)
        {
            // Names match without regard to case, and the first matching element wins. An element
            // without a name attribute never matches.
            var location = locations.Elements("location").FirstOrDefault(e => string.Equals((string?)e.Attribute("name"), name, StringComparison.OrdinalIgnoreCase));
            if (location == null)
            {
                return new DownloadResult<EntityLocationDefinition>(new DownloadException("No location for " + name));
            }
            if (location.Attribute("error") is { } error)
            {
                return new DownloadResult<EntityLocationDefinition>(new DownloadException(error.Value));
            }

            // Each path lists its nodes root first, so reversing and folding builds the chain from
            // the leaf up. For nodes A, B, C: C gets no child, B gets C, A gets B, and A is the
            // root kept. A path with no nodes folds to null and is dropped.
            var roots = location.Elements("path")
                .Select(path => path.Elements("node").Reverse().Aggregate((TreePathDefinition?)null, (child, node) => new TreePathDefinition(node.Value, child))!)
                .Where(root => root != null)
                .ToList();
            return new DownloadResult<EntityLocationDefinition>(new EntityLocationDefinition(roots));
        }
    }
}
