namespace ZallaRen.Communication.EntityLocations
{
    using ZallaRen.Common;
    using ZallaRen.Communication.Download;
    using System.Collections.Generic;
    using System.Threading.Tasks;


    /// <summary>
    /// Specifies a loader for tree node locations.
    /// </summary>
    public interface ITreeNodeLocationLoader
    {
        /// <summary>
        /// Finds the locations for the given nodes.
        /// </summary>
        /// <param name="nodeIds">The IDs of the tree nodes for which to find the location.</param>
        /// <param name="cachePreference">The cache preference.</param>
        IEnumerable<Task<DownloadResult<EntityLocationDefinition>>> Find(IEnumerable<string> nodeIds, CachePreference cachePreference);

        /// <summary>
        /// Resolves the given collection of links by looking up the associated tree nodes in the tree.
        /// </summary>
        /// <param name="links">The collection of references.</param>
        /// <param name="cachePreference">The cache preference.</param>
        /// <returns>A collection of futures to lookup the result.</returns>
        IEnumerable<Task<TreePathDefinition>> ResolveTreePath(IEnumerable<Mri> links, CachePreference cachePreference);


        /// <summary>
        /// Expands the given collection of links by looking up the associated tree node's lookup paths
        /// in the tree.
        /// </summary>
        /// <param name="links">The collection of references.</param>
        /// <param name="cachePreference">The cache preference.</param>
        /// <returns>A collection of futures to lookup the result.</returns>
        IEnumerable<Task<string>> ResolvedExpandedLookupPath(IEnumerable<Mri> links, CachePreference cachePreference);
    }
}
