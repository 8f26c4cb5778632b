/*
 * Shares one load of the entity dictionary file between all callers. The first use starts the
 * download, and later uses get the same task until a load fails, after which the next use starts a
 * new one. The synchronous property blocks on that same task.
 */
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Cache;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// The entity dictionary of the data server, loaded once from its file on first use.
    /// </summary>
    public sealed class EntityDefinitionCollectionSource : IEntityDefinitionCollectionSource
    {
        public const string EntityDictionaryFile = "/client/config/EntityDictionary.xml";

        private readonly IFileLoader m_fileLoader;
        private readonly object m_lock = new object();
        private Task<EntityDefinitionCollection> m_collection;

        public EntityDefinitionCollectionSource(IFileLoader fileLoader)
        {
            m_fileLoader = fileLoader;
        }

        /// <summary>
        /// The caller's thread blocks until the load ends, and a failed load throws here.
        /// </summary>
        public EntityDefinitionCollection EntityDefinitionCollection => Task.Run(() => EntityDefinitionCollectionAsync).GetAwaiter().GetResult();

        /// <summary>
        /// A failed load is tried again on the next use.
        /// </summary>
        public Task<EntityDefinitionCollection> EntityDefinitionCollectionAsync
        {
            get
            {
                // The lock keeps two first callers from starting two loads. A task that is still
                // running is returned as it is.
                lock (m_lock)
                {
                    if (m_collection == null || m_collection.IsFaulted)
                        m_collection = Load();
                    return m_collection;
                }
            }
        }

        private async Task<EntityDefinitionCollection> Load()
        {
            // The task is shared, so CancellationToken.None keeps one caller's cancellation from
            // ending the load for all the others.
            var result = await m_fileLoader.DownloadXmlFileAndDeserializeAsync<EntityDefinitionCollection>(EntityDictionaryFile, CachePreference.DownloadIfExpired, null,
                WellKnownCachePolicyNames.ConfigDictionary, CancellationToken.None).ConfigureAwait(false);
            return result.Result("Failed to load the entity dictionary.");
        }
    }
}
