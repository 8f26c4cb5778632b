using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.EntityLocations
{
    /// <summary>
    /// Asks the server for the paths down the browse tree to nodes (TreeNodeLocations?ids=a;b), one
    /// request for all the nodes. A browse link names its node by its path ("quanovel://browse/id").
    /// </summary>
    public sealed class TreeNodeLocationLoader : ITreeNodeLocationLoader
    {
        private readonly IDownloadAndDeserialize m_downloadAndDeserialize;

        public TreeNodeLocationLoader(IDownloadAndDeserialize downloadAndDeserialize)
        {
            m_downloadAndDeserialize = downloadAndDeserialize;
        }

        public IEnumerable<Task<DownloadResult<EntityLocationDefinition>>> Find(IEnumerable<string> nodeIds, CachePreference cachePreference)
        {
            var ids = nodeIds.ToList();
            var download = EntityLocationDownloader.DownloadLocations(m_downloadAndDeserialize, "TreeNodeLocations", ids, cachePreference, null!, CancellationToken.None);
            return ids.Select(async id =>
            {
                var answer = await download.ConfigureAwait(false);
                return answer.Result(out var locations, out var error) ? EntityLocationDownloader.Find(locations, id) : new DownloadResult<EntityLocationDefinition>(error);
            }).ToList();
        }

        /// <summary>
        /// The path to each link's node; a failed lookup throws its error.
        /// </summary>
        public IEnumerable<Task<TreePathDefinition>> ResolveTreePath(IEnumerable<Mri> links, CachePreference cachePreference) =>
            Find(links.Select(link => link.UnescapedPathComponent), cachePreference)
                .Select(async task => (await task.ConfigureAwait(false)).Result().Roots.FirstOrDefault()!)
                .ToList();

        public IEnumerable<Task<string>> ResolvedExpandedLookupPath(IEnumerable<Mri> links, CachePreference cachePreference) =>
            ResolveTreePath(links, cachePreference).Select(async task => (await task.ConfigureAwait(false))?.PathText!).ToList();
    }
}
