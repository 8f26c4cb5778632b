/*
 * Holds a resettable, lazily loaded cache of the central database definitions fetched through the
 * communicator. The constructor and each ClearCachedData event replace the LazyTask and force it,
 * which starts a fresh download. InitializationCompleted only forces the current task. Collection
 * blocks on that task, while LoadDefinitions returns the task itself.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class CentralDatabaseDefinitionCollectionSource : ICentralDatabaseDefinitionCollectionSource
    {
        private readonly ICentralDatabaseCommunicator m_communicator;
        private IResetManager m_resetManager;

        private LazyTask<ICollection<CentralDatabaseDefinition>> m_collection;

        public CentralDatabaseDefinitionCollectionSource(ICentralDatabaseCommunicator communicator)
        {
            m_communicator = communicator;
            Reset(null, null);
        }

        [global::Unity.OptionalDependency]
        public IResetManager ResetManager
        {
            get { return m_resetManager; }
            set
            {
                // Detaching from the previous manager first keeps a replaced manager from still
                // triggering resets. Assigning null just detaches.
                if (m_resetManager != null)
                {
                    m_resetManager.ClearCachedData -= Reset;
                    m_resetManager.InitializationCompleted -= PreLoad;
                }

                m_resetManager = value;

                if (m_resetManager != null)
                {
                    m_resetManager.ClearCachedData += Reset;
                    m_resetManager.InitializationCompleted += PreLoad;
                }
            }
        }

        private void PreLoad(object sender, EventArgs e)
        {
            LazyTask.Force(m_collection);
        }

        private void Reset(object sender, EventArgs e)
        {
            // A new LazyTask replaces the old one rather than being reset, so callers that already
            // hold the earlier task keep its result.
            m_collection = LazyTask.Create(LoadAvailableDefinitions);
            LazyTask.Force(m_collection);
        }

        ICollection<CentralDatabaseDefinition> ICentralDatabaseDefinitionCollectionSource.Collection
        {
            // Blocks until the download finishes. If it failed, reading Result rethrows the
            // failure wrapped in an AggregateException.
            get { return m_collection.Value.Result; }
        }

        Task<ICollection<CentralDatabaseDefinition>> ICentralDatabaseDefinitionCollectionSource.LoadDefinitions()
        {
            return m_collection.Value;
        }

        private async Task<ICollection<CentralDatabaseDefinition>> LoadAvailableDefinitions()
        {
            return (await m_communicator.GetDatabases(CachePreference.DownloadIfExpired).ConfigureAwait(false)).Result("Failed to download central database configuration");
        }

        public static string ChangeStorageLocation(string primaryName, DataSeries.ISeriesProvider seriesProvider, CentralDatabaseDefinition target)
        {
            // Keeps the text from the first ':' onward and puts the target's name in front of it.
            // For example, "dbA:x1" with target "dbB" becomes "dbB:x1", then gets the provider
            // prefix again. A name part without ':' gives IndexOf -1, and Substring(-1) throws.
            var part = SeriesCatalog.RemovePrefixFromSeriesName(primaryName, seriesProvider);
            var index = part.IndexOf(':');
            part = part.Substring(index);
            return SeriesCatalog.MakeSeriesNameWithPrefix(target.Name + part, seriesProvider);
        }
    }
}
