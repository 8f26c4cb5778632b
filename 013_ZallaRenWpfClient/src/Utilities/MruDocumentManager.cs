/*
 * Keeps the observable RecentFiles list of recent and pinned documents in step with four timestamp
 * dictionaries: the recent and pinned lists in a local settings store and in a centrally stored
 * one, chosen per entry by Mri.IsLocal. Add and remove calls, a user toggling IsPinned on a list
 * item, collection changes in the stored recent lists and reloads all end in UpdateRecentFiles,
 * which rebuilds RecentFiles in place. Reloads run after initialization, hourly and on
 * configuration reload. Two InProgressFlag fields stop re-entrance: m_flag is held while this
 * class edits the stores or the list, and m_loadingFlag while remote settings load. Handlers
 * return early while a relevant flag is claimed.
 */
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
namespace ZallaRen.WpfClient.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using ZallaRen.FileStorage;
    using ZallaRen.Logging;
    using ZallaRen.Utilities;
    using ZallaRen.Utilities.Async;
    using ZallaRen.WpfClient.Activities;
    using ZallaRen.WpfClient.Modules.MruBrowser;
    using Prism.Events;

    public sealed class MruDocumentManager : IMruDocumentManager
    {
        /// <summary>
        /// Folders whose files are never recorded as recent; see IsInTemporaryLocation.
        /// </summary>
        private readonly Mri[] m_tempPaths;
        /// <summary>
        /// Held while this class writes to the stores or to RecentFiles, so the change
        /// notifications it causes are ignored.
        /// </summary>
        private readonly InProgressFlag m_flag;
        /// <summary>
        /// Held for the whole remote Load, across its await, so collection changes raised by
        /// loading do not start an update.
        /// </summary>
        private readonly InProgressFlag m_loadingFlag;
        private readonly IErrorSink m_errorSink;
        private readonly ICentrallyStoredDocumentSettings m_remoteFileSettings;
        private readonly IActivityManagerState m_localFileSettings;
        private readonly IClock m_clock;
        private readonly ILogger m_logger;

        public MruDocumentManager(
            ICentrallyStoredDocumentSettings remoteFileSettings,
            IActivityManagerState localFileSettings,
            IResetManager resetManager,
            IErrorSink errorSink,
            IClock clock,
            IEventAggregator eventAggregator,
            ILogger logger)
        {
            this.RecentFiles = new ObservableCollection<PinnableMri>();
            // A separator is appended to each folder path before it is wrapped in an Mri.
            this.m_tempPaths = new Mri[]
            {
                new Mri(Path.GetTempPath() + Path.DirectorySeparatorChar),
                new Mri(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache) + Path.DirectorySeparatorChar)
            };
            this.m_flag = new InProgressFlag();
            this.m_loadingFlag = new InProgressFlag();
            this.m_errorSink = errorSink;
            this.m_remoteFileSettings = remoteFileSettings;
            this.m_localFileSettings = localFileSettings;
            this.m_clock = clock;
            this.m_logger = logger;

            // Local and remote recent-file changes from outside this class go through the same
            // handler. Pinned lists are not observed here.
            AttachCollectionChangedListener(remoteFileSettings.RecentlyUsedFiles);
            AttachCollectionChangedListener(localFileSettings.RecentlyUsedLocalFiles);

            // If initialization has already completed, the event would not fire again, so loading
            // starts at once.
            if (resetManager.IsInitializationCompleted)
            {
                this.LoadSettingsAsync();
            }
            else
            {
                resetManager.InitializationCompleted += (o, e) =>
                {
                    this.LoadSettingsAsync();
                };
            }

            // The null-conditional skips the hourly refresh if the aggregator returns no event.
            eventAggregator.GetEvent<HourlyTaskEvent>()?.Subscribe(a =>
            {
                this.LoadSettingsAsync();
            });

            resetManager.ReloadConfiguration += (sender, e) =>
            {
                this.LoadSettingsAsync();
            };

            // Dictionaries that do not raise CollectionChanged are not watched.
            void AttachCollectionChangedListener(IDictionary<Mri, DateTime> mruList)
            {
                if (mruList is INotifyCollectionChanged observable)
                {
                    observable.CollectionChanged += this.HandleRemoteCollectionChanged;
                }
            }
        }

        private void HandleRemoteCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            TaskUtilities.VerifyAccess();

            // Changes made by this class or by a running load are skipped, because those paths
            // call UpdateRecentFiles themselves.
            if (this.m_loadingFlag.IsClaimed || this.m_flag.IsClaimed)
            {
                return;
            }

            using (this.m_flag.Claim())
            {
                this.UpdateRecentFiles();
            }
        }

        public ObservableCollection<PinnableMri> RecentFiles { get; }

        void IMruDocumentManager.AddToRecentlyUsedFiles(IEnumerable<Mri> files)
        {
            TaskUtilities.VerifyAccess();

            using (this.m_flag.Claim())
            {
                var now = this.m_clock.UtcNow;

                var local = this.m_localFileSettings.RecentlyUsedLocalFiles;
                var remote = this.m_remoteFileSettings.RecentlyUsedFiles;

                // Historic and temporary files are dropped. The rest get timestamps just below
                // now, in reverse order: for A, B, C at time T, C gets T−1 ms, B T−2 ms and A T−3
                // ms. Each entry therefore has a distinct timestamp, and the descending sort stays
                // stable.
                foreach (var f in files.Where(f => !f.IsHistoricFile && !this.IsInTemporaryLocation(f)).Reverse())
                {
                    (f.IsLocal ? local : remote)[f] = now = now.AddMilliseconds(-1);
                }

                // Everything past the newest MaxRecentFiles + 10 entries of both lists combined is
                // pruned. With 20, the store keeps 30. ToList takes a copy before the dictionaries
                // are changed during the loop.
                foreach (var (file, _) in local.Concat(remote).OrderByDescending(a => a.Value)
                    .Skip(this.m_localFileSettings.MaxRecentFiles + 10).ToList())
                {
                    (file.IsLocal ? local : remote).Remove(file);
                }

                this.UpdateRecentFiles();
            }
        }

        void IMruDocumentManager.RemoveFromRecentlyUsedFiles(IEnumerable<Mri> files)
        {
            TaskUtilities.VerifyAccess();

            using (this.m_flag.Claim())
            {
                var local = this.m_localFileSettings.RecentlyUsedLocalFiles;
                var remote = this.m_remoteFileSettings.RecentlyUsedFiles;

                var pLocal = this.m_localFileSettings.PinnedFiles;
                var pRemote = this.m_remoteFileSettings.PinnedFiles;

                foreach (var file in files)
                {
                    // Remove the file from both the recent and the pinned lists
                    Remove(file, local, remote);
                    Remove(file, pLocal, pRemote);

                    // Update the active items if there can be any
                    var index = this.RecentFiles.IndexOf(a => a.Mri == file);
                    if (index > -1)
                    {
                        // The weak IsPinned handler is detached before the item leaves the list.
                        PropertyChangedEventManager.RemoveHandler(this.RecentFiles[index], this.HandleIsPinnedChanged, nameof(PinnableMri.IsPinned));
                        this.RecentFiles.RemoveAt(index);
                    }
                }

                this.UpdateRecentFiles();
            }
        }

        private async void LoadSettingsAsync()
        {
            TaskUtilities.VerifyAccess();

            // Overlapping reloads, and reloads during an edit, are dropped rather than queued.
            if (this.m_flag.IsClaimed || this.m_loadingFlag.IsClaimed)
            {
                return;
            }

            using var loadingFlag = this.m_loadingFlag.Claim();
            // ConfigureAwait(true) resumes on the captured context, so the VerifyAccess checks
            // after the await still pass.
            await this.m_remoteFileSettings.Load().ConfigureAwait(true);
            using (this.m_flag.Claim())
            {
                this.UpdateRecentFiles();
            }
        }

        private void UpdateRecentFiles()
        {
            TaskUtilities.VerifyAccess();

            this.m_logger.LogDebug("UpdateRecentFiles");
            var remote = this.m_remoteFileSettings.RecentlyUsedFiles;
            var local = this.m_localFileSettings.RecentlyUsedLocalFiles;
            var max = this.m_localFileSettings.MaxRecentFiles;

            // Get pinned files
            var pRemote = this.m_remoteFileSettings.PinnedFiles;
            var pLocal = this.m_localFileSettings.PinnedFiles;

            int i = 0;
            // The sequence lists pinned files newest first, flagged true, then recent files newest
            // first, flagged false. DistinctBy keeps the first occurrence, so a file that is both
            // pinned and recent appears once, as pinned. Take caps the list at MaxRecentFiles.
            foreach ((var mri, bool isPinned) in
                pRemote.Concat(pLocal).OrderByDescending(a => a.Value).Select(a => (a.Key, true))
                .Concat(remote.Concat(local).OrderByDescending(a => a.Value).Select(a => (a.Key, false))).DistinctBy(p => p.Key).Take(max))
            {
                var index = this.RecentFiles.IndexOf(p => p.Mri == mri);

                if (index < 0)
                {
                    var file = new PinnableMri(mri)
                    {
                        IsPinned = isPinned,
                    };
                    PropertyChangedEventManager.AddHandler(file, this.HandleIsPinnedChanged, nameof(PinnableMri.IsPinned));
                    // i is the target position. Placing each item at i makes positions 0..i−1
                    // match the sequence so far.
                    this.RecentFiles.Insert(i, file);
                }
                else
                {
                    try
                    {
                        // Moving the existing object keeps its identity and its handler.
                        this.RecentFiles.Move(index, i);
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        // On failure, the error is reported and the update stops, leaving later
                        // positions untouched.
                        this.m_errorSink.ReportError(e, "There was an error when ordering pinned MRU objects. Move({0}, {1}) Count={2}", index, i - 1, this.RecentFiles.Count);
                        return;
                    }

                    // Callers hold m_flag here, so this setter's IsPinned notification is ignored
                    // by HandleIsPinnedChanged.
                    this.RecentFiles[i].IsPinned = isPinned;
                }

                ++i;
            }

            // Items past i are no longer in the sequence. They are removed from the end after
            // their handlers are detached.
            while (this.RecentFiles.Count > i)
            {
                PropertyChangedEventManager.RemoveHandler(this.RecentFiles[i], this.HandleIsPinnedChanged, nameof(PinnableMri.IsPinned));
                this.RecentFiles.RemoveAt(i);
            }

            this.m_logger.LogDebugFormat("UpdateRecentFiles m_recentFiles.Count: {0}", this.RecentFiles.Count);
        }

        private void HandleIsPinnedChanged(object sender, PropertyChangedEventArgs e)
        {
            TaskUtilities.VerifyAccess();

            // This returns while m_flag is claimed, so only changes made by the user are written
            // back.
            if (this.m_flag.IsClaimed || !(sender is PinnableMri file))
            {
                return;
            }

            using (this.m_flag.Claim())
            {
                // The pinned dictionary is chosen by locality, just as Remove chooses a recent
                // dictionary.
                var remoteList = (file.Mri.IsLocal)
                    ? this.m_localFileSettings.PinnedFiles
                    : this.m_remoteFileSettings.PinnedFiles;

                if (file.IsPinned)
                {
                    remoteList.Add(file.Mri, this.m_clock.UtcNow);
                }
                else
                {
                    remoteList.Remove(file.Mri);
                }

                // Rerunning the update moves a newly pinned item to the top, or an unpinned one
                // back into recent order.
                this.UpdateRecentFiles();
            }
        }

        internal static void Remove(Mri mri, IDictionary<Mri, DateTime> local, IDictionary<Mri, DateTime> remote)
        {
            (mri.IsLocal ? local : remote).Remove(mri);
        }

        private bool IsInTemporaryLocation(Mri file)
        {
            // Only file-scheme Mris can be temporary. Each one is checked against the temp and
            // internet cache folders.
            return file.IsFileScheme && this.m_tempPaths.Any(p => p.IsParentOfOrSame(file));
        }
    }
}
