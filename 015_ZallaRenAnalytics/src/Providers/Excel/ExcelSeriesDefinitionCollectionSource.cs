/*
 * Caches one definition collection and reloads it whenever the config manager's LastChanged
 * differs from the cached collection's. Reloads and swaps happen under a single lock. A successful
 * save or remove replaces the cache with the collection that the operation returns.
 */
using ZallaRen.Common;

namespace ZallaRen.Analytics.Providers.Excel
{
    public sealed class ExcelSeriesDefinitionCollectionSource : IExcelSeriesDefinitionCollectionSource
    {
        private readonly IExcelConfigManager m_configManager;

        /// <summary>
        /// Guards the cached reference. SaveDefinition and RemoveDefinition hold it while they read
        /// SeriesDefinitionCollection, which locks it again; this works because C# lock is
        /// reentrant for the same thread.
        /// </summary>
        private readonly object m_lock = new object();

        private readonly IResolver m_resolver;

        private readonly IErrorSink m_errorSink;

        /// <summary>
        /// Null until first access, then always non-null because every reload path assigns a
        /// collection.
        /// </summary>
        private ExcelSeriesDefinitionCollection m_seriesDefinitionCollection;

        public ExcelSeriesDefinitionCollectionSource(IResolver resolver, IExcelConfigManager configManager, IErrorSink errorSink)
        {
            m_configManager = configManager;
            m_resolver = resolver;
            m_errorSink = errorSink;
        }

        public ExcelSeriesDefinitionCollection SeriesDefinitionCollection
        {
            get
            {
                EnsureDownloaded();
                return m_seriesDefinitionCollection;
            }
        }

        private void EnsureDownloaded()
        {
            lock (m_lock)
            {
                // The null test must come first because IsUpToDate dereferences the cached
                // collection.
                if (m_seriesDefinitionCollection == null || !IsUpToDate)
                {
                    try
                    {
                        var collection = new ExcelSeriesDefinitionCollection(m_resolver, m_configManager);
                        collection.Load();
                        // Assigned only after Load succeeds. Exceptions other than the one caught
                        // below propagate and leave the previous cache in place.
                        m_seriesDefinitionCollection = collection;
                    }
                    catch (ElementNotFoundException ex)
                    {
                        m_errorSink.ReportWarning(ex, "Excel definition file could not be loaded.");
                        // Falls back to an empty collection whose LastChanged is the initial
                        // minimum. If the manager's timestamp differs, the next access attempts
                        // the load again.
                        m_seriesDefinitionCollection = new ExcelSeriesDefinitionCollection(m_resolver, m_configManager);
                    }
                }
            }
        }

        bool IExcelSeriesDefinitionCollectionSource.SaveDefinition(ExcelSeriesDefinition definition, bool forceOverwrite)
        {
            return SaveDefinition(definition, forceOverwrite);
        }

        private bool SaveDefinition(ExcelSeriesDefinition definition, bool forceOverwrite)
        {
            lock (m_lock)
            {
                var saved = SeriesDefinitionCollection.SaveDefinition(definition, forceOverwrite, out var newCollection);
                if (saved)
                {
                    m_seriesDefinitionCollection = newCollection;
                }

                return saved;
            }
        }

        bool IExcelSeriesDefinitionCollectionSource.RemoveDefinition(string localName, bool forceOverwrite)
        {
            return RemoveDefinition(localName, forceOverwrite);
        }

        private bool RemoveDefinition(string localName, bool forceOverwrite)
        {
            lock (m_lock)
            {
                var saved = SeriesDefinitionCollection.RemoveDefinition(localName, forceOverwrite, out var newCollection);
                if (saved)
                {
                    m_seriesDefinitionCollection = newCollection;
                }

                return saved;
            }
        }

        void IExcelSeriesDefinitionCollectionSource.UpdateConfigurationPath(string newPath)
        {
            // Does not clear the cache. A reload happens only once the manager reports a different
            // LastChanged.
            m_configManager.ConfigurationPath = newPath;
        }

        private bool IsUpToDate => m_configManager.LastChanged == m_seriesDefinitionCollection.LastChanged;
    }
}
