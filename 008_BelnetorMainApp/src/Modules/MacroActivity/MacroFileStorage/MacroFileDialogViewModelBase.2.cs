/*
 * Shared logic for the macro open and save-as dialogs: it lists the repository's directories,
 * loads the files of the selected directory, and supports refresh and delete. The constructor
 * starts a directory refresh without awaiting it. The observer on SelectedDirectory reloads Files
 * whenever the selection changes. A busy flag brackets each loading or deleting step and disables
 * Refresh while it is claimed. Failures are reported to an error sink resolved at the time of the
 * error, and the dialog stays open.
 */
using ZallaRen;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage
{
    /// <summary>
    /// TView is the window view the derived dialog binds to. The base window view model receives
    /// the view, configuration name and help topic.
    /// </summary>
    public abstract class MacroFileDialogViewModelBase<TView> : WindowViewModelBase<TView>
        where TView : IWindowView
    {
        #region Fields

        private readonly IResolver m_resolver;
        private readonly IProgressTrackerController m_progressTracker;
        private readonly IMacroFileRepository m_repository;

        /// <summary>
        /// Backing fields for the selection properties; both are written only through
        /// UpdateProperty so that observers are notified.
        /// </summary>
        private IMacroFile m_selectedFile;
        private IMacroDirectory m_selectedDirectory;

        #endregion

        #region Constructors and Destructors

        protected MacroFileDialogViewModelBase(IResolver resolver, TView view, IProgressTrackerController progress, IMacroFileRepository repository, IMessageBoxFacade message, string configurationName, IShowHelpTopic showHelp, string helpTopic)
            : base(view, configurationName, showHelp, helpTopic)
        {
            m_resolver = resolver;
            m_progressTracker = progress;
            m_repository = repository;
            MessageBoxFacade = message;

            // ObservesProperty makes the command re-query CanExecuteRefresh when the directory
            // selection or the busy flag changes.
            RefreshFileStoreCommand = new DelegateCommand<object>(ExecuteRefresh, CanExecuteRefresh)
                .ObservesProperty(() => SelectedDirectory)
                .ObservesProperty(() => BusyIndicator.IsClaimed);

            DeleteCommand = new DelegateCommand<object>(ExecuteDelete, CanExecuteDelete)
                .ObservesProperty(() => SelectedFile);

            // Each change of SelectedDirectory reloads Files through LoadSelectedDirectory.
            Observe(nameof(SelectedDirectory), LoadSelectedDirectory);

            // Fire-and-forget initial load. RefreshAsync catches and reports its own errors, so
            // the task's exceptions are not awaited here.
            ZallaRen.Common.Extensions.TaskExtensions.IgnoreExceptions(RefreshAsync());
        }

        #endregion

        #region Public Properties

        public InProgressFlagViewModel BusyIndicator { get; } = new InProgressFlagViewModel();
        public DelegateCommand<object> RefreshFileStoreCommand { get; }

        public DelegateCommand<object> DeleteCommand { get; }

        public ObservableCollection<IMacroFile> Files { get; } = new ObservableCollection<IMacroFile>();

        public ObservableCollection<IMacroDirectory> Directories { get; } = new ObservableCollection<IMacroDirectory>();

        public IMacroFile SelectedFile
        {
            get
            {
                return m_selectedFile;
            }

            set
            {
                UpdateProperty(ref m_selectedFile, value);
            }
        }

        public IMacroDirectory SelectedDirectory
        {
            get
            {
                return m_selectedDirectory;
            }

            set
            {
                UpdateProperty(ref m_selectedDirectory, value);
            }
        }
        /// <summary>
        /// Exposed to derived dialogs, for example for the overwrite question in save-as.
        /// </summary>
        protected IMessageBoxFacade MessageBoxFacade { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Files is cleared before the null check, so a null directory leaves the list empty.
        /// </summary>
        private void LoadSelectedDirectory()
        {
            using (BusyIndicator.Claim())
            {
                Files.Clear();

                if (SelectedDirectory == null)
                {
                    return;
                }

                try
                {
                    // The task is handed to the progress tracker first. Reading Result then blocks
                    // the calling thread until the file list is available.
                    var task = SelectedDirectory.ListFiles();
                    m_progressTracker.ShowProgressTracker(task, title: "Loading files");
                    Files.AddRange(task.Result);
                }
                catch (Exception exception)
                {
                    // A failure in ListFiles reaches this catch when Result is read, typically
                    // wrapped in an AggregateException, and leaves Files empty.
                    m_resolver.Resolve<IErrorSink>().ReportError(exception, "Failed to list files.");
                }
            }
        }

        /// <summary>
        /// Refresh is disabled while any loading or deleting step holds the busy flag.
        /// </summary>
        private bool CanExecuteRefresh(object arg) => SelectedDirectory != null && !BusyIndicator.IsClaimed;

        private void ExecuteRefresh(object obj)
        {
            m_progressTracker.ShowProgressTracker(RefreshAsync(), title: "Refreshing");
        }
        /// <summary>
        /// The selection is captured before Directories is cleared and put back afterwards, so a
        /// refresh keeps the user's current directory.
        /// </summary>
        private async Task RefreshAsync()
        {
            // Checked before the observable collections are touched.
            TaskUtilities.VerifyAccess();

            try
            {
                var selection = SelectedDirectory;

                Directories.Clear();
                // The busy claim covers only the repository call. ConfigureAwait(true) resumes on
                // the captured context so that the collection is updated where the call started.
                using (BusyIndicator.Claim())
                {
                    Directories.AddRange(await m_repository.ListDirectories().ConfigureAwait(true));
                }

                // The waste bin is appended after the listed directories. It is built from a
                // snapshot array of those directories.
                Directories.Add(m_repository.GetWasteBin(Directories.ToArray()));

                // On the first load the selection is null, so the first directory is chosen.
                // Assigning it triggers the observer that loads its files.
                SelectedDirectory = selection ?? Directories.FirstOrDefault();
            }
            catch (Exception exception)
            {
                m_resolver.Resolve<IErrorSink>().ReportError(exception, "Failed to list directories");
            }
        }

        private bool CanExecuteDelete(object arg) => SelectedFile != null;

        /// <summary>
        /// The whole delete, including the confirmation box, runs under the busy flag.
        /// </summary>
        private void ExecuteDelete(object obj)
        {
            using (BusyIndicator.Claim())
            {
                IMacroFile document = SelectedFile;
                if (document == null)
                {
                    return;
                }

                // Any answer other than Yes cancels without touching the file.
                if (m_resolver.Resolve<IMessageBoxFacade>().ShowDialog("Are you sure you want to delete this file?", "Confirm delete", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    return;
                }

                try
                {
                    // Files that support it go to the recycle bin; otherwise the repository
                    // deletes the file by path, with progress shown.
                    if (document.CanBeMovedToRecycleBin)
                    {
                        document.MoveToRecycleBin();
                    }
                    else
                    {
                        var task = m_repository.Delete(document.Path);
                        m_progressTracker.ShowProgressTracker(task, title: "Deleting document");
                    }

                    // The entry is removed from the list only if no exception was thrown. On
                    // failure it stays visible and the error is reported.
                    Files.Remove(document);
                }
                catch (Exception exception)
                {
                    m_resolver.Resolve<IErrorSink>().ReportError(exception, "Failed to delete the file.");
                }
            }
        }

        #endregion
    }
}
