/*
 * Provides the set of known category names by combining the value descriptions of the 'Category'
 * attribute with the in-house category list from the central database. The set comes from one
 * LazyTask and is shared until Clear, a reset event or AddFromMeta replaces that task. Clear also
 * forces the next download to use DownloadIfOlder; the next download reads that preference and
 * resets it under the lock. AddFromMeta blocks on the current set and, for a category it has not
 * seen, swaps in a copy with that category added.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using Unity;
using IResetManager = ZallaRen.IResetManager;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class InHouseCategoryCollectionSource : IInHouseCategoryCollectionSource, IInHouseCategoryCollector
    {
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly ICentralDatabaseCommunicator m_communicator;
        private readonly ILogger m_logger;

        private readonly object m_lock = new object();

        private IResetManager m_resetManager;
        /// <summary>
        /// A one-shot cache preference for the next download. Null means DownloadIfExpired is used.
        /// </summary>
        private CachePreference? m_nextDownloadPreference;

        /// <summary>
        /// This task is replaced rather than changed, so callers that already hold the previous
        /// task keep seeing that task's result.
        /// </summary>
        private LazyTask<HashSet<string>> m_lazyDownloadCategories;

        public InHouseCategoryCollectionSource(IDictionaryAttributeCollectionSource attributeCollectionSource,
            ILogger logger, ICentralDatabaseCommunicator communicator)
        {
            m_attributeCollectionSource = attributeCollectionSource;
            m_communicator = communicator;
            m_logger = logger;
            m_lazyDownloadCategories = new LazyTask<HashSet<string>>(LazyDownloadCategories);
        }

        public Task<HashSet<string>> DownloadCategories()
        {
            return m_lazyDownloadCategories.Value;
        }

        public async Task<HashSet<string>> LazyDownloadCategories()
        {
            m_logger.LogDebug("Downloading in-house categories...");

            var resultTask = (Task<DownloadResult<InHouseCategoryCollection>?>)null!;
            try
            {
                CachePreference? nextDownloadPreference;
                // The preference is copied under the lock. The finally block clears it even if
                // starting the download throws, so a forced refresh applies to one attempt only.
                lock (m_lock)
                    nextDownloadPreference = m_nextDownloadPreference;
                resultTask = m_communicator.GetInHouseCategoryList(nextDownloadPreference ??
                                                                   CachePreference.DownloadIfExpired);

            }
            finally
            {
                lock (m_lock)
                    m_nextDownloadPreference = null;
            }

            // The category download was started above, so it runs alongside the attribute lookup
            // before either is awaited.
            var attributeCollection = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
            var categories = (HashSet<string>?)null;
            // A null collection or a missing 'Category' attribute leaves an empty set instead of
            // failing.
            if (attributeCollection != null && attributeCollection.TryGetValue("Category", out var categoryAttribute))
                categories = categoryAttribute.GetValueList().ToHashSet(x => (string)x.Description);
            if (categories is null)
                categories = new HashSet<string>();

            var result = await resultTask.ConfigureAwait(false);
            // In-house names are merged into the set, and names already present from attribute
            // descriptions collapse because it is a HashSet.
            if (result?.Data != null)
                categories.AddRange(result.Data);
            else
                m_logger.LogDebug("No in-house categories found for user, only Categories will be used.");
            return categories;
        }

        void IInHouseCategoryCollector.AddFromMeta(MetaAttributeCollection meta)
        {
            if (meta.TryGetFirstValue("IHCategory", out string ihCategory))
            {
                // Result blocks the caller until the current download finishes.
                var categories = DownloadCategories().Result;
                if (!categories.Contains(ihCategory))
                {
                    // A new set is built so the set already handed to other callers stays
                    // unchanged. For example, current {A,B} plus 'C' installs a completed task
                    // yielding {A,B,C}.
                    categories = new HashSet<string>(categories) { ihCategory };
                    m_lazyDownloadCategories = new LazyTask<HashSet<string>>(() => Task.FromResult(categories));
                }
            }
        }

        [OptionalDependency]
        public IResetManager ResetManager
        {
            get => m_resetManager;
            set
            {
                // Unhooks the previous manager before hooking the new one, so Reset is never
                // subscribed twice or left attached to an old manager.
                if (m_resetManager != null)
                {
                    m_resetManager.ClearCachedData -= Reset;
                    m_resetManager.InitializationCompleted -= Reset;
                }

                m_resetManager = value;
                if (m_resetManager != null)
                {
                    m_resetManager.ClearCachedData += Reset;
                    m_resetManager.InitializationCompleted += Reset;
                }
            }
        }

        /// <summary>
        /// The preference is set before the task is replaced, so the download behind the new task
        /// reads DownloadIfOlder.
        /// </summary>
        void IInHouseCategoryCollector.Clear()
        {
            lock (m_lock)
                m_nextDownloadPreference = CachePreference.DownloadIfOlder;
            m_lazyDownloadCategories = new LazyTask<HashSet<string>>(LazyDownloadCategories);
        }

        /// <summary>
        /// Reset only replaces the task. Unlike Clear, it leaves the preference as it is, so the
        /// next download uses DownloadIfExpired unless a Clear is still pending.
        /// </summary>
        private void Reset(object sender, EventArgs e)
        {
            m_lazyDownloadCategories = new LazyTask<HashSet<string>>(LazyDownloadCategories);
        }
    }
}
