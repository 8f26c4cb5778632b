/*
 * Shared base for the time-range import and export dialogs: it lists the repository's directories,
 * the files of the chosen directory, and offers Ok, delete, refresh and double-click commands.
 * Initialize must run first; it fills Directories, filtered by the subclass, and sets
 * SelectedDirectory. That setting flows through OnPropertyChanged, which stores the directory's
 * host in AdditionalState, reloads Files and clears SelectedFile. Subclasses decide through
 * HasRequiredData when Ok is enabled and what a double-click does. Deletion runs through the
 * progress tracker and removes the entry from Files only when the delete task succeeded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.TimeRange;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Modules.TimeRangeStore.ViewModel
{
    public abstract partial class TimeRangeViewModelBase : WindowViewModelBase<IDialogView<TimeRangeViewModelBase>>
    {
        /// <summary>
        /// Used by the export dialog to complete the entered name into a file name.
        /// </summary>
        protected const string DefaultExtension = ".mbtr";

        /// <summary>
        /// Replaced as a whole through ReplaceAllWith in Initialize.
        /// </summary>
        private readonly MultipleChangeObservableCollection<ValueDescription<IDirectoryItem>> m_directories = new MultipleChangeObservableCollection<ValueDescription<IDirectoryItem>>();
        /// <summary>
        /// Refilled by LoadFilesForDirectory with Clear followed by a single AddRange.
        /// </summary>
        private readonly MultipleChangeObservableCollection<TimeRangeFileReferenceViewModel> m_files = new MultipleChangeObservableCollection<TimeRangeFileReferenceViewModel>();
        private readonly ITimeRangeRepository           m_repository;
        private readonly IProgressTrackerController     m_progressTrackerController;

        protected TimeRangeViewModelBase(IDialogView<TimeRangeViewModelBase> view, ITimeRangeRepository repository, ITimeRangeViewState state,
            IShowHelpTopic showHelpTopic, string helpTopic, IMessageBoxFacade messageBoxFacade, IErrorSink errorSink, string configurationName, IProgressTrackerController progressTrackerController)
            : base(view, configurationName, showHelpTopic, helpTopic)
        {
            // Binds the view to this model before any other state is set up.
            view.Model                  = this;
            m_repository                = repository;
            MessageBoxFacade            = messageBoxFacade;
            m_progressTrackerController = progressTrackerController;
            AdditionalState             = state;
            ErrorSink                   = errorSink;
        }

        [RelayCommand(CanExecute = nameof(HasRequiredData))]
        private void Ok()
        {
            // Reached only while HasRequiredData is true; subclasses must call
            // OkCommand.NotifyCanExecuteChanged whenever their inputs change, or the button keeps
            // a stale state.
            View.Close(true);
        }

        [RelayCommand(CanExecute = nameof(CanDeleteFile))]
        private void DeleteFile(object commandParameter)
        {
            if (SelectedFile == null)
            {
                return;
            }

            // Nothing is deleted unless the user answers Yes.
            if (MessageBoxFacade.ShowDialog(
                string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete \"{0}\"?", SelectedFile.FileNameWithoutExtension),
                "Delete time range", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                var       cancellationTokenSource = new CancellationTokenSource();
                var task = SelectedFile.FileReference.Delete(cancellationTokenSource.Token);

                // The state checks below read the task once ShowProgressTracker returns.
                m_progressTrackerController.ShowProgressTracker(task, cancellationTokenSource, "Deleting time ranges");

                if (task.IsCanceled)
                {
                    return;
                }
                else if (task.IsFaulted)
                {
                    // A fault caused by the user's own cancellation is treated like a plain cancel
                    // and reported nowhere.
                    if (task.Exception.IsOperationCanceled() && cancellationTokenSource.IsCancellationRequested)
                    {
                        return;
                    }

                    var exception = task.Exception.UnwrapIfSingle();

                    // These file-system and sharing failures go to the user as a user error; any
                    // other exception is reported as a general error.
                    if (exception is FileNotFoundException
                        || exception is DirectoryNotFoundException
                        || exception is UnauthorizedAccessException
                        || exception is PathTooLongException
                        || exception is SharingIOException)
                        {
                            ErrorSink.ReportUserError(exception, "Failed to delete time range.");
                            return;
                        }

                    ErrorSink.ReportError(exception, "Failed to delete file");
                }
                else
                {
                    // The entry leaves the list only after a successful delete, so a failed or
                    // cancelled delete keeps it visible.
                    m_files.Remove(SelectedFile);
                }
            }
        }

        /// <summary>
        /// Delete needs a selected file, a selected directory and a file that is not read-only; the
        /// generated property notifications requery this when either selection changes.
        /// </summary>
        private bool CanDeleteFile(object arg)
        {
            if (SelectedFile == null)
            {
                return false;
            }

            if (SelectedDirectory == null)
            {
                return false;
            }

            if (SelectedFile.FileReference.IsReadOnly)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The obect encapsulating the interaction with the user via message boxes.
        /// </summary>
        protected IMessageBoxFacade MessageBoxFacade { get; }

        public ObservableCollection<TimeRangeFileReferenceViewModel> Files
        {
            get
            {
                return m_files;
            }
        }

        /// <summary>
        /// Clearing first means a null directory or a failed listing leaves Files empty rather than
        /// showing the previous directory's files.
        /// </summary>
        private void LoadFilesForDirectory(IDirectoryItem directory, bool force)
        {
            m_files.Clear();

            if (directory == null)
            {
                return;
            }

            try
            {
                var files = new List<TimeRangeFileReferenceViewModel>();

                // force selects AvoidCache, used by refresh; otherwise DownloadIfExpired. Reading
                // Result waits synchronously for the listing, and a failure surfaces as the
                // AggregateException caught below.
                foreach (IFileItem fileReference in directory.ListFiles(force ? CachePreference.AvoidCache : CachePreference.DownloadIfExpired, CancellationToken.None).Result)
                {
                    files.Add(new TimeRangeFileReferenceViewModel(fileReference));
                }

                // Entries are gathered first and added in one call, so a failure halfway adds none
                // of them.
                m_files.AddRange(files);
            }
            catch (AggregateException e)
            {
                ErrorSink.ReportError(e);
            }
        }

        [RelayCommand(CanExecute = nameof(CanRefreshFileStore))]
        private void RefreshFileStore()
        {
            if (SelectedDirectory == null)
            {
                return;
            }

            // Kept because the reload replaces every entry object in Files.
            var selectedFile = SelectedFile;

            // Forces a fresh listing instead of the cached one.
            LoadFilesForDirectory(SelectedDirectory, true);

            if (selectedFile != null)
            {
                foreach (var variationFilePair in m_files)
                {
                    // The old selection is matched by Path, not by reference; the first entry with
                    // an equal path becomes selected again.
                    if (variationFilePair.FileReference.Path.Equals(selectedFile.FileReference.Path))
                    {
                        SelectedFile = variationFilePair;
                        break;
                    }
                }
            }
        }

        private bool CanRefreshFileStore()
        {
            return SelectedDirectory != null;
        }

        /// <summary>
        /// Determines the currently selected directory.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(RefreshFileStoreCommand))]
        [NotifyCanExecuteChangedFor(nameof(DeleteFileCommand))]
        private IDirectoryItem m_selectedDirectory;

        /// <summary>
        /// Determines the currently selected file.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(DeleteFileCommand))]
        private TimeRangeFileReferenceViewModel m_selectedFile;

        protected IErrorSink ErrorSink { get; }

        /// <summary>
        /// Holds the host of the last chosen directory; OnPropertyChanged writes it and
        /// PerformInitialSelection reads it back.
        /// </summary>
        public ITimeRangeViewState AdditionalState { get; }

        private IDirectoryItem PerformInitialSelection()
        {
            // With no remembered host the first directory is chosen, or null when the list is
            // empty.
            if (string.IsNullOrEmpty(AdditionalState.SelectedDirectory))
            {
                return Directories.FirstOrDefault()?.Value;
            }

            if (Directories != null)
            {
                // Matches on the host part of each directory's Path; for a remembered host
                // "archive" and directories with hosts "local" and "archive", the second one is
                // returned.
                var retVal = Directories.FirstOrDefault(d => d.Value.Path.Host == AdditionalState.SelectedDirectory)?.Value;

                if (retVal != null)
                {
                    return retVal;
                }
                else
                {
                    // A remembered host that no longer exists falls back to the first directory.
                    return Directories.FirstOrDefault()?.Value;
                }
            }

            return null;
        }

        public IEnumerable<ValueDescription<IDirectoryItem>> Directories
        {
            get
            {
                return m_directories;
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            switch (e.PropertyName)
            {
                case "SelectedDirectory":
                    if (SelectedDirectory?.Path != null)
                    {
                        // Remembered only when the directory has a Path, so a null selection keeps
                        // the previous value.
                        AdditionalState.SelectedDirectory = SelectedDirectory.Path.Host;
                    }
                    // Loads without forcing, so a cached listing may be used.
                    LoadFilesForDirectory(SelectedDirectory, false);
                    // Runs after the reload because the old file entry belongs to the previous
                    // directory; setting it to null also raises the SelectedFile change that
                    // subclasses react to.
                    SelectedFile = null;
                    break;
            }
        }

        /// <summary>
        /// Serves as the CanExecute of OkCommand.
        /// </summary>
        protected abstract bool HasRequiredData();

        /// <summary>
        /// By default every directory is offered; the export dialog drops read-only ones.
        /// </summary>
        protected virtual IEnumerable<IDirectoryItem> FilterDirectories(IEnumerable<IDirectoryItem> allDirectories)
        {
            return allDirectories;
        }

        /// <summary>
        /// The generated HandleDoubleClickCommand calls the subclass override with the command
        /// parameter.
        /// </summary>
        [RelayCommand]
        protected abstract void HandleDoubleClick(object commandParameter);

        public virtual async Task Initialize()
        {
            TaskUtilities.VerifyAccess();

            // ConfigureAwait(true) resumes on the captured context so the bound collections are
            // updated there; a failure of GetDirectories itself lies outside the try and
            // propagates to the caller.
            var allDirectories = await m_repository.GetDirectories().ConfigureAwait(true);

            try
            {
                var directories = new List<ValueDescription<IDirectoryItem>>();

                foreach (var directory in FilterDirectories(allDirectories))
                {
                    directories.Add(new ValueDescription<IDirectoryItem>(directory, directory.Description, null));
                }

                // The list is replaced before the selection so PerformInitialSelection searches
                // the new directories.
                m_directories.ReplaceAllWith(directories);
                // Setting the property triggers OnPropertyChanged, which loads the files of the
                // selected directory.
                SelectedDirectory = PerformInitialSelection();
            }
            catch (AggregateException e)
            {
                ErrorSink.ReportError(e);
            }
        }
    }
}
