/*
 * Downloads the entity list directory entries asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.EntityList
{
    public interface IEntityListDirectoryDownloader
    {
        Task<IReadOnlyCollection<EntityListDirectoryEntry>> DownloadEntityListDirectory();
    }
}
