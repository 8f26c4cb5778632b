/*
 * Builds one request for all the names, starts it once, and returns one task per name that waits
 * on that shared download. Each task finds its name's entity element in the answer, ignoring case,
 * and turns it into an EntityComment. An error attribute on that element becomes a failure with
 * its text, and a missing element becomes a "No comments" failure. A failed download fails every
 * name with the same error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// Asks the server for the comments on entities (EntityComments?ids=a;b), one request for all
    /// the names; each name gets its comments, or the error that the server gives for it.
    /// </summary>
    public sealed class EntityCommentLoader : IEntityCommentLoader
    {
        private readonly IDownloadAndDeserialize m_downloadAndDeserialize;

        public EntityCommentLoader(IDownloadAndDeserialize downloadAndDeserialize)
        {
            m_downloadAndDeserialize = downloadAndDeserialize;
        }

        /// <summary>
        /// The shorter overload passes null for the request context.
        /// </summary>
        public IEnumerable<Task<DownloadResult<EntityComment>>> DownloadEntityComments(ICollection<string> names, CachePreference cachePreference, CancellationToken cancellationToken) =>
            DownloadEntityComments(names, cachePreference, null!, cancellationToken);

        public IEnumerable<Task<DownloadResult<EntityComment>>> DownloadEntityComments(ICollection<string> names, CachePreference cachePreference, WebRequestContext webRequestContext, CancellationToken cancellationToken)
        {
            // Example: names "a b" and "c" give "EntityComments?ids=a%20b;c". Escaping turns a
            // semicolon inside a name into %3B, so it cannot split the list.
            var path = "EntityComments?ids=" + string.Join(";", names.Select(Uri.EscapeDataString));
            var download = m_downloadAndDeserialize.Download<XElement>(path, null!, null!, null!, WellKnownCachePolicyNames.Entity, cachePreference, webRequestContext, cancellationToken);
            // ToList creates every Find task now, and all of them await the one download.
            // Enumerating the list again does not start new work.
            return names.Select(name => Find(download, name)).ToList();
        }

        private static async Task<DownloadResult<EntityComment>> Find(Task<DownloadResult<XElement>> download, string name)
        {
            var result = await download.ConfigureAwait(false);
            if (!result.Result(out var comments, out var error))
            {
                return new DownloadResult<EntityComment>(error);
            }

            var entity = comments.Elements("entity").FirstOrDefault(e => string.Equals((string?)e.Attribute("name"), name, StringComparison.OrdinalIgnoreCase));
            if (entity == null)
            {
                return new DownloadResult<EntityComment>(new DownloadException("No comments for " + name));
            }

            if (entity.Attribute("error") is { } message)
            {
                return new DownloadResult<EntityComment>(new DownloadException(message.Value));
            }

            // Comments keep document order, and an entity with no comment children gets an empty
            // list. Cache status and last-modified come from the shared download, so every name
            // gets the same values.
            return new DownloadResult<EntityComment>(new EntityComment(name, entity.Elements("comment").Select(c => c.Value).ToList()), result.CacheStatus, result.LastModified);
        }
    }
}
