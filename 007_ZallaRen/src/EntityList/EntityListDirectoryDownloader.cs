using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// Downloads an entity list directory, the client configuration file that the activity names
    /// (the releases: <c>EntityListDirectoryRelease.xml</c>): an entry per element of its root.
    /// </summary>
    public sealed class EntityListDirectoryDownloader : IEntityListDirectoryDownloader
    {
        private readonly string m_fileName;
        private readonly IFileLoader m_fileLoader;

        public EntityListDirectoryDownloader(string fileName, IFileLoader fileLoader)
        {
            m_fileName = fileName;
            m_fileLoader = fileLoader;
        }

        public async Task<IReadOnlyCollection<EntityListDirectoryEntry>> DownloadEntityListDirectory()
        {
            var document = (await m_fileLoader.DownloadXmlFileAsync("/client/config/" + m_fileName, CachePreference.DownloadIfExpired, "config.general", CancellationToken.None).ConfigureAwait(false))
                .Result("Failed to load the entity list directory.");
            return document.Root!.Elements().Select(_ => new EntityListDirectoryEntry()).ToList();
        }
    }
}
