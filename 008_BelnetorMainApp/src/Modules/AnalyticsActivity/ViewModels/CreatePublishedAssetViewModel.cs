/*
 * Backs a dialog where the user picks a storage folder and a name for a published asset, and
 * exposes the result as AssetPath. The constructor starts loading the top-level directories, and
 * OnStateSet turns a stored folder path into ExpandPath segments; Load reassigns ExpandPath once
 * the directories are loaded. Choosing a folder records its path in State and lists its files in
 * the background, and that file list feeds the duplicate-name check in the indexer. Validating
 * AssetFileName drives IsDataValid through FlagSetter, and the folder commands move
 * SelectedDirectory to a folder that still exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ZallaRen;
using ZallaRen.Communication;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;
using ZallaRen.FileStorage;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels {

    /// <summary>ViewModel used to choose the folder and name of a published asset</summary>
    public partial class CreatePublishedAssetViewModel : WindowViewModelBase<IDialogView<CreatePublishedAssetViewModel>, CreatePublishedAssetDialogState>, IDataErrorInfo {

        private readonly IResolver m_resolver;
        private readonly IStorageRepository m_storageRepository;
        private readonly IProgressTrackerController m_progressTracker;
        private readonly IErrorSink m_errorSink;
        private readonly ILogger m_logger;
        private readonly SingleTaskRunner m_singleTaskRunner = new SingleTaskRunner();

        /// <summary>
        /// Changing the folder raises AssetFileName again so its validation reruns, and it
        /// re-evaluates whether the create and delete commands can run.
        /// </summary>
        [ObservableProperty, NotifyPropertyChangedFor(nameof(AssetFileName))]
        [NotifyCanExecuteChangedFor(nameof(CreateNewFolderCommand), nameof(DeleteFolderCommand))]
        private DirectoryViewModel? m_selectedDirectory;

        [ObservableProperty]
        private IReadOnlyCollection<DirectoryViewModel> m_directories = Array.Empty<DirectoryViewModel>();

        /// <summary>
        /// A new file list raises AssetFileName again because the duplicate-name check reads Files.
        /// </summary>
        [ObservableProperty, NotifyPropertyChangedFor(nameof(AssetFileName))]
        private IReadOnlyCollection<FileViewModel> m_files = Array.Empty<FileViewModel>();
        [ObservableProperty]
        private FileViewModel? m_selectedFile;
        [ObservableProperty]
        private string m_assetFileName = string.Empty;
        [ObservableProperty]
        private bool m_isDataValid;

        /// <summary>
        /// Segments of the folder to reveal in the tree, set from State in OnStateSet and
        /// reassigned in Load.
        /// </summary>
        [ObservableProperty]
        private string[] m_expandPath = Array.Empty<string>();

        /// <summary>
        /// Initializes a new instance of the ViewModel.
        /// </summary>
        public CreatePublishedAssetViewModel(IDialogView<CreatePublishedAssetViewModel> view,
            IResolver resolver,
            IStorageRepository storageRepository,
            IProgressTrackerController progressTracker,
            IErrorSink errorSink,
            ILogger logger,
            StringValue name,
            IShowHelpTopic showHelp)
            : base(view, nameof(CreatePublishedAssetViewModel), showHelp, "createpublishedassetdialog")
        {
            view.Model = this;
            AssetFileName = name.String;

            m_resolver = resolver;
            m_storageRepository = storageRepository;
            m_progressTracker = progressTracker;
            m_errorSink = errorSink;
            m_logger = logger;
            // Load is async void, so the constructor returns before the directories arrive, and
            // any failure is reported through the error sink.
            Load();
        }


        /// <inheritdoc />
        protected override async void OnStateSet()
        {
            TaskUtilities.VerifyAccess();
            Mri? path = State.SelectedDirectory;
            // With no stored folder, ExpandPath keeps its current value.
            if (path is null) return;

            try
            {
                var segments = await m_storageRepository.GetFormattedSegments(path).ConfigureAwait(true);
                ExpandPath = segments;
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the dialog stays usable without the
                // pre-expanded folder.
                m_logger.LogError(ex, "Failed to select stored path");
            }
        }

        /// <summary>
        /// Get command to finish dialog
        /// </summary>
        [RelayCommand]
        private void Ok()
        {
            View.Close(true);
        }
        private bool CanDeleteFolder() => SelectedDirectory is { CanDelete: true };

        [RelayCommand(CanExecute = nameof(CanDeleteFolder))]
        private async Task DeleteFolder()
        {
            TaskUtilities.VerifyAccess();
            try
            {
                var directoryToDelete = SelectedDirectory;
                var result = m_resolver.Resolve<IMessageBoxFacade>()
                    .ShowDialog("Deleting a folder with published assets will also delete all published assets.\n\rAre you sure?",
                        "Delete directory",
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Exclamation);
                if (result is not MessageBoxResult.Yes)
                {
                    return;
                }

                // The selection moves to the parent before deletion so it no longer points at the
                // removed folder, and the parent is then reloaded so the deleted child disappears
                // from the tree.
                SelectedDirectory = (DirectoryViewModel?)SelectedDirectory!.Parent;
                await directoryToDelete!.DirectoryItem.Delete(CancellationToken.None).ConfigureAwait(true);
                await SelectedDirectory!.ResetChildren().ConfigureAwait(true);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                // I/O and access failures are reported as user errors, and any other exception
                // goes through ReportError.
                m_errorSink.ReportUserError(ex, "Failed to delete directory.");
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Failed to delete directory.");
            }
        }

        [RelayCommand(CanExecute = nameof(CanCreateNewFolder))]
        private async Task CreateNewFolder()
        {
            TaskUtilities.VerifyAccess();
            try
            {
                var newFolderTask = SelectedDirectory!.CreateNewFolderWithPrompt();
                // A null task means no folder is to be created, so nothing changes.
                if (newFolderTask is null)
                    return;

                string newFolderName = await newFolderTask.ConfigureAwait(true);
                await SelectedDirectory.ResetChildren().ConfigureAwait(true);
                SelectedDirectory.IsExpanded = true;
                // The children are reloaded first so the new folder can be found by its name. If
                // no child matches, First throws and the general catch reports it as an error.
                SelectedDirectory = (DirectoryViewModel)SelectedDirectory.Children.First(d => d.Name == newFolderName);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                m_errorSink.ReportUserError(ex, "Failed to create directory.");
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Failed to create directory.");
            }
        }

        private bool CanCreateNewFolder()
        {
            return SelectedDirectory is { IsReadOnly: false };
        }

        /// <summary>
        /// Builds the target path by adding the .mbnda extension to the name, so the name Q1 in
        /// folder F gives F combined with Q1.mbnda. With no folder selected it throws, and the
        /// indexer turns that into a validation message.
        /// </summary>
        public Mri AssetPath => SelectedDirectory?.DirectoryItem.Path.Combine($"{AssetFileName}.mbnda") ??
                                throw new InvalidOperationException("No directory selected");

        private async void Load()
        {
            TaskUtilities.VerifyAccess();
            try
            {
                var dirs = await m_storageRepository
                    .ListDirectories(StorageGroup.File, CachePreference.DownloadIfOlder)
                    .ConfigureAwait(true);
                // Top-level folders are listed with DownloadIfOlder, while each DirectoryViewModel
                // is given DownloadIfExpired for its own later loads.
                Directories = dirs
                    .Select(d => new DirectoryViewModel(CachePreference.DownloadIfExpired,
                                                        m_errorSink, true,
                                                        m_resolver,
                                                        d,
                                                        m_progressTracker,
                                                        null))
                    .ToList();
                // Assigning a copy gives ExpandPath a new array reference, so the generated setter
                // sees a change and raises the notification again now that the directories exist
                // to expand. Assigning the same array would count as no change.
                ExpandPath = ExpandPath.ToArray();
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Failed to load templates");
            }
        }

        /// <summary>
        /// Get the error message for the property with the given name.
        /// </summary>
        /// <param name="columnName">The property name.</param>
        /// <returns>The error message for the property.</returns>
        public string this[string columnName]
        {
            get
            {
                // Disposing the setter writes IsDataValid. It stays false on every early return
                // below and becomes true only when Ok is reached.
                using var setter = new FlagSetter(this);
                // Without a selected folder the path cannot be built, and that is reported as the
                // name's error.
                if (columnName == nameof(AssetFileName))
                {
                    if (string.IsNullOrWhiteSpace(AssetFileName))
                    {
                        return "Name cannot be empty";
                    }

                    // An exact, case-sensitive comparison against the names of the files listed
                    // for the selected folder.
                    if (Files.Any(f => f.Name == AssetFileName))
                    {
                        return "Asset already exists";
                    }

                    try
                    {
                        _ = AssetPath;
                    }
                    catch (Exception ex)
                    {
                        return ex.Message;
                    }
                }
                // Any column other than AssetFileName also reaches this point, so validating it
                // sets IsDataValid to true.
                setter.Ok();
                return string.Empty;
            }
        }
        /// <summary>
        /// Always empty, so no object-level error is ever reported.
        /// </summary>
        public string Error { get; } = string.Empty;

        partial void OnSelectedDirectoryChanged(DirectoryViewModel? value)
        {
            if (value is not null)
            {
                // The path is kept in State, which is the same value OnStateSet reads to rebuild
                // ExpandPath.
                State.SelectedDirectory = value.DirectoryItem.Path;
                // The listing runs through the single-task runner with its cancellation token, and
                // its exceptions are ignored. Because of ConfigureAwait(false), the Files
                // assignment may run off the UI thread. A null selection leaves the previous Files
                // in place.
                m_singleTaskRunner.Run(async token =>
                {
                    var files = await value.DirectoryItem.ListFiles(CachePreference.DownloadIfOlder, token).ConfigureAwait(false);
                    Files = files
                        .Select(f => new FileViewModel(m_errorSink, f, f.Title, m_progressTracker))
                        .ToList();
                }).IgnoreExceptions();
            }
        }

        partial void OnSelectedFileChanged(FileViewModel? value)
        {
            if (value is not null)
            {
                // Picking an existing file copies its name, which then fails the duplicate check.
                // Selecting a file named Report makes AssetFileName Report, and validation then
                // returns the already-exists message.
                AssetFileName = value.Name;
            }
        }

        /// <summary>Updates IsDataValid when the validation scope ends</summary>
        private class FlagSetter : IDisposable
        {
            private readonly CreatePublishedAssetViewModel m_parent;

            /// <summary>
            /// False until Ok is called, so any early exit from validation marks the data invalid.
            /// </summary>
            private bool m_isValid;

            public FlagSetter(CreatePublishedAssetViewModel parent) => m_parent = parent;

            public void Ok()
            {
                m_isValid = true;
            }

            public void Dispose()
            {
                m_parent.IsDataValid = m_isValid;
            }
        }
    }
}
