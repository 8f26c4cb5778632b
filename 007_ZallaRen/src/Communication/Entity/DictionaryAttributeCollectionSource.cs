using System;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Cache;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// The attribute dictionary of the data server (the attributes with their value lists), read
    /// from its file on first use and read again on an update.
    /// </summary>
    public sealed class DictionaryAttributeCollectionSource : IDictionaryAttributeCollectionSource
    {
        public const string AttributeDictionaryFile = "/client/config/greekattrdict.xml";

        private readonly IFileLoader m_fileLoader;
        private readonly object m_lock = new object();
        private Task<IDictionaryAttributeCollection> m_collection;

        public DictionaryAttributeCollectionSource(IFileLoader fileLoader)
        {
            m_fileLoader = fileLoader;
        }

        public IDictionaryAttributeCollection AttributeCollection => Task.Run(() => AttributeCollectionAsync).GetAwaiter().GetResult();

        /// <summary>
        /// A failed load is tried again on the next use.
        /// </summary>
        public Task<IDictionaryAttributeCollection> AttributeCollectionAsync
        {
            get
            {
                lock (m_lock)
                {
                    if (m_collection == null || m_collection.IsFaulted)
                        m_collection = Load(CachePreference.DownloadIfExpired);
                    return m_collection;
                }
            }
        }

        /// <summary>
        /// Minutes between two incremental updates.
        /// </summary>
        public int MaxUpdateInterval { get; set; }

        public void DoIncrementalUpdate(bool async)
        {
            var update = DoIncrementalUpdateAsync();
            if (!async)
                update.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Reads the dictionary again once its cached copy has expired; the collection in use
        /// stays until the new one is read.
        /// </summary>
        public Task DoIncrementalUpdateAsync() => Replace(CachePreference.DownloadIfExpired);

        /// <summary>
        /// Reads the whole dictionary from the server again, past the cache.
        /// </summary>
        public Task RecreateDatabase() => Replace(CachePreference.AvoidCache);

        /// <summary>
        /// The dictionary is held in memory, so there is no store to compact.
        /// </summary>
        public void OptimizeDatabase()
        {
        }

        private async Task Replace(CachePreference cachePreference)
        {
            var collection = await Load(cachePreference).ConfigureAwait(false);
            lock (m_lock)
                m_collection = Task.FromResult(collection);
        }

        private async Task<IDictionaryAttributeCollection> Load(CachePreference cachePreference)
        {
            var document = (await m_fileLoader.DownloadXmlFileAsync(AttributeDictionaryFile, cachePreference, WellKnownCachePolicyNames.ConfigDictionary, CancellationToken.None).ConfigureAwait(false))
                .Result("Failed to load the attribute dictionary.");
            return DictionaryAttributeCollection.LoadFromXml(document.Root ?? throw new FormatException("The attribute dictionary is empty."));
        }
    }
}
