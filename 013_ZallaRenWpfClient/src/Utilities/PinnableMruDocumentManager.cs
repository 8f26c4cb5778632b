/*
 * Keeps an observable "recent files" list in step with a pinnable most-recently-used repository.
 * Loads are started by the reset manager's initialization and reload events and by an hourly
 * event, and each successful load rebuilds the list from the repository's ranked collection. Adds
 * and pin toggles reorder the existing list in place, while removals drop entries from both the
 * repository and the list. Pin changes and repository change notifications arrive through weak
 * PropertyChanged listeners. Flags stop a load, or a ranking pass, from starting while another is
 * running.
 */
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ZallaRen.WpfClient.Utilities
{
    public sealed class PinnableMruDocumentManager : IPinnableMruDocumentManager, IWeakEventListener
    {
        #region Private Fields
        private readonly IErrorSink m_errorSink;
        private readonly ILogger m_logger;
        private readonly IPinnableMruRepositoryManager m_pinnableMruRepositoryManager;
        /// <summary>
        /// Display list bound to the UI; holds PinnableMri instances that this class listens to for
        /// IsPinned changes.
        /// </summary>
        private readonly MultipleChangeObservableCollection<PinnableMri> m_recentFiles = new();
        /// <summary>
        /// Claimed during in-place reordering so repository change notifications raised meanwhile
        /// do not trigger a full re-rank.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new();
        /// <summary>
        /// Completed once, after the first load attempt, whether it succeeded or failed; later
        /// loads leave it unchanged.
        /// </summary>
        private readonly TaskCompletionSource<bool> m_initialized = new();
        private bool m_inRankMostRecentlyUsed = false;
        private bool m_isLoadingSettings = false;
        #endregion

        #region Ctor(s)
        public PinnableMruDocumentManager(
            IPinnableMruRepositoryManager mruRepositoryManager, 
            IResetManager resetManager, 
            IErrorSink errorSink,
            IEventAggregator eventAggregator,
            ILogger logger)
        {
            m_pinnableMruRepositoryManager = mruRepositoryManager;
            m_errorSink = errorSink;
            // The listener is weak and only for RecentlyUsedFiles, so the repository does not keep
            // this manager alive.
            if (mruRepositoryManager is INotifyPropertyChanged p)
            {
                PropertyChangedEventManager.AddListener(p, this, nameof(mruRepositoryManager.RecentlyUsedFiles));
            }
            m_logger = logger;

            // Loads at once if initialization already finished; otherwise waits for the
            // InitializationCompleted event.
            if (resetManager.IsInitializationCompleted)
            {
                logger.LogDebug($"LoadSettingsAsync from ctor.");
                LoadSettingsAsync();
            }
            else
            {
                resetManager.InitializationCompleted += HandleLoadSettingAsync;
            }

            eventAggregator.GetEvent<HourlyTaskEvent>()?.Subscribe(LoadSettingsAsync);

            resetManager.ReloadConfiguration += (sender, e) => LoadSettingsAsync();
        }
        #endregion // Ctor(s)

        #region Event Handler(s)
        /// <summary>
        /// Unsubscribes itself so the InitializationCompleted event triggers a load only once.
        /// </summary>
        private void HandleLoadSettingAsync(object? sender, EventArgs e)
        {
            if (sender is IResetManager resetManager)
            {
                resetManager.InitializationCompleted -= HandleLoadSettingAsync;
            }
            m_logger.LogDebug($"LoadSettingsAsync from InitializationCompleted event handler.");
            LoadSettingsAsync();
        }
        #endregion // Event Handler(s)

        #region Public Properties
        /// <summary>
        /// All the items that should be listed in the Open Recent menu item. 
        /// This list will be heavily modified from the underlying source
        /// </summary>
        public ObservableCollection<PinnableMri> RecentFiles => m_recentFiles;

        /// <summary>
        /// Task completes when the PinnableMruDocumentManager component has fully loaded its settings.
        /// This is expected to complete in almost any scenario before a user, or unit test, is able to interact with
        /// any functionality that uses this component because it relies on values in low level settings.
        /// </summary>
        public Task InitCompleteTask => m_initialized.Task;
        #endregion // Public Properties

        #region Public Methods
        /// <summary>
        /// Adds each file to the repository, then reorders the displayed list in place rather than
        /// replacing it.
        /// </summary>
        void IPinnableMruDocumentManager.AddToRecentlyUsedFiles(IEnumerable<Mri> files)
        {
            TaskUtilities.VerifyAccess();

            foreach (Mri file in files)
                m_pinnableMruRepositoryManager.Add(file);

            RankMruFiles();
        }

        /// <summary>
        /// Files that are not displayed are only removed from the repository; displayed ones also
        /// lose their IsPinned listener so the removed item no longer reaches ReceiveWeakEvent.
        /// </summary>
        void IPinnableMruDocumentManager.RemoveFromRecentlyUsedFiles(IEnumerable<Mri> files)
        {
            TaskUtilities.VerifyAccess();

            foreach (Mri file in files)
            {
                m_pinnableMruRepositoryManager.Remove(file);

                int index = m_recentFiles.IndexOf(a => a.Mri == file);
                if (index > -1)
                {
                    PinnableMri mru = m_recentFiles[index];
                    PropertyChangedEventManager.RemoveListener(mru, this, nameof(PinnableMri.IsPinned));
                    m_recentFiles.Remove(mru);
                }
            }
        }
        #endregion // Public Methods

        #region Private Methods
        /// <summary>
        /// Is async void, so failures are reported to the error sink here rather than thrown to
        /// callers; a call made while a load is running returns immediately.
        /// </summary>
        private async void LoadSettingsAsync()
        {
            TaskUtilities.VerifyAccess();

            if (m_isLoadingSettings)
            {
                return;
            }

            m_isLoadingSettings = true;
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so ranking and the
                // collection update run back in that context.
                await m_pinnableMruRepositoryManager.Load().ConfigureAwait(true);

                RankMostRecentlyUsed();
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Failed to load most recently used list");
            }
            finally
            {
                m_isLoadingSettings = false;
                // TrySetResult keeps repeated loads from throwing once the task has completed.
                m_initialized.TrySetResult(true);
            }
        }

        /// <summary>
        /// Ignores repository notifications raised during a load or an in-place reorder, because
        /// those paths already update the list themselves.
        /// </summary>
        private void HandleRemoteCollectionChanged()
        {
            if (!m_isLoadingSettings && !m_isDoingInternalUpdates.IsClaimed)
            {
                RankMostRecentlyUsed();
            }
        }

        /// <summary>
        /// Rebuilds the displayed list from the repository's ranked collection; a nested call logs
        /// a warning and returns.
        /// </summary>
        private void RankMostRecentlyUsed()
        {
            m_logger.LogDebug("RankMostRecentlyUsed");

            if (m_inRankMostRecentlyUsed)
            {
                m_logger.LogWarning("RankMostRecentlyUsed reentrancy, ignoring.");
                return;
            }

            m_inRankMostRecentlyUsed = true;
            try
            {
                IReadOnlyCollection<PinnableMri> properListing = m_pinnableMruRepositoryManager.CreateRankedMruCollection();
                foreach (PinnableMri p in properListing)
                {
                    // Removing before adding keeps a single listener on an item that appears in
                    // successive rankings.
                    PropertyChangedEventManager.RemoveListener(p, this, nameof(p.IsPinned));
                    PropertyChangedEventManager.AddListener(p, this, nameof(p.IsPinned));
                }

                // Only order and Mri identity are compared: current [A,B] against ranked [B,A]
                // differs at index 0 and is replaced, while a pin change alone with the same order
                // leaves the list as it is.
                if (IsChangedAtAll(m_recentFiles, properListing))
                {
                    m_recentFiles.ReplaceAllWith(properListing);
                }

                m_logger.LogDebug($"RankMostRecentlyUsed m_recentFiles.Count: {m_recentFiles.Count}");
            }
            finally
            {
                m_inRankMostRecentlyUsed = false;
            }

            // Local Methods
            //
            static bool IsChangedAtAll(
                MultipleChangeObservableCollection<PinnableMri> recentFiles,
                IReadOnlyCollection<PinnableMri> properListing)
            {
                if (recentFiles.Count != properListing.Count)
                {
                    return true;
                }

                int index = 0;
                foreach (PinnableMri p in properListing)
                {
                    if (recentFiles[index++].Mri != p.Mri)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Reorders in place: pinned items first, then unpinned, in ranked order. Example: display
        /// [X,Y,Z] with ranked pinned Z and unpinned X,W gives [Z,X,Y], then W is inserted at 2,
        /// giving [Z,X,W,Y]. Entries absent from the ranked listing stay after the placed ones.
        /// </summary>
        private void RankMruFiles()
        {
            using IDisposable _ = m_isDoingInternalUpdates.Claim();

            IReadOnlyCollection<PinnableMri> properListing = m_pinnableMruRepositoryManager.CreateRankedMruCollection();

            // Move the existing pinned items to the head of the list
            int currentPosition = 0;
            foreach (PinnableMri pinned in properListing.Where(a => a.IsPinned))
            {
                // See if this pinned item is already in the display list, if so just move its position in the list
                int existingPinnedIndex = m_recentFiles.IndexOf(a => a.Mri == pinned.Mri);

                if (existingPinnedIndex > -1)
                {
                    m_recentFiles.Move(existingPinnedIndex, currentPosition++);
                }
            }

            // Now move in any non-pinned items after the pinned items
            foreach (PinnableMri mru in properListing.Where(a => !a.IsPinned))
            {
                int existingPinnedIndex = m_recentFiles.IndexOf(a => a.Mri == mru.Mri);

                if (existingPinnedIndex > -1)
                {
                    m_recentFiles.Move(existingPinnedIndex, currentPosition++);
                }
                else
                {
                    // New entries get a fresh PinnableMri with its own IsPinned listener, so later
                    // pin changes reach ReceiveWeakEvent.
                    PinnableMri pinner = new(mru.Mri);
                    PropertyChangedEventManager.AddListener(pinner, this, nameof(PinnableMri.IsPinned));

                    m_recentFiles.Insert(currentPosition++, pinner);
                }
            }
        }
        #endregion // Private Methods

        #region IWeakEventListener
        /// <summary>
        /// Handles both the item IsPinned listeners and the repository's RecentlyUsedFiles
        /// listener, which share this one callback.
        /// </summary>
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object? sender, EventArgs? e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                if (sender is PinnableMri pinnedItem)
                {
                    // Any PropertyChanged from an item is treated as a pin toggle; the repository
                    // flips the pin, then the list is reordered with notifications suppressed.
                    m_pinnableMruRepositoryManager.TogglePin(pinnedItem);
                    RankMruFiles();
                }

                if ((e as PropertyChangedEventArgs)?.PropertyName == nameof(IPinnableMruRepositoryManager.RecentlyUsedFiles))
                {
                    HandleRemoteCollectionChanged();
                }

                // PropertyChanged events from either source are reported as handled.
                return true; // Return true, to indicate we have handled the event.
            }

            return false;
        } 
        #endregion
    }
}
