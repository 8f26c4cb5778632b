using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;

namespace ZallaRen.DataRelease
{
    /// <summary>
    /// Loads releases from a catalog.
    /// </summary>
    public interface IReleaseCatalog
    {
        /// <summary>
        /// Loads the specified releases in parallel.
        /// Invalid/non-existing releases are ignored.
        /// </summary>
        IEnumerable<Task<DownloadResult<Release>>> LoadReleasesAsync(IReadOnlyCollection<string> names, bool doNotUseCache, CancellationToken cancellationToken);
    }
}
