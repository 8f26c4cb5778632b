/*
 * Shared base for the macro file dialogs: it lists the repository's directories, and the files of
 * whichever directory is selected, into bound collections. Construction starts an asynchronous
 * directory refresh. Each change of SelectedDirectory reloads Files, and the directory's path is
 * written to the shared view state so a later dialog can restore it. Refresh and delete run while
 * BusyIndicator is claimed, which also disables the refresh command. Failures go to an IErrorSink
 * and are not rethrown. Subclasses can hide the waste bin entry.
 */
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System.Collections.ObjectModel;
using System.Windows;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;

public abstract class MacroFileDialogViewModelBase<TView> : WindowViewModelBase<TView>
    where TView : IWindowView
{
    private readonly IResolver m_resolver;
    private readonly IProgressTrackerController m_progressTracker;
    private readonly IMacroFileRepository m_repository;
    private readonly IMacroActivityViewState m_state;
    private IMacroFile m_selectedFile;
    private IMacroDirectory m_selectedDirectory;

    /// <summary>
    /// When true, RefreshAsync appends the repository's waste bin after the listed directories.
    /// </summary>
    protected virtual bool ShowWasteBin { get; } = true;

    public InProgressFlagViewModel BusyIndicator { get; } = new();

    public ObservableCollection<IMacroFile> Files { get; } = new();

    public ObservableCollection<IMacroDirectory> Directories { get; } = new();

    protected MacroFileDialogViewModelBase(
        IResolver resolver,
        TView view,
        IProgressTrackerController progress,
        IMacroFileRepository repository,
        IMessageBoxFacade message,
        IMacroActivityViewState state,
        string configurationName,
        IShowHelpTopic showHelp,
        string helpTopic) : base(view, configurationName, showHelp, helpTopic)
    {
        m_resolver = resolver;
        m_progressTracker = progress;
        m_repository = repository;
        MessageBoxFacade = message;
        m_state = state;

        // The command observes both properties, so it re-evaluates when the selection changes or
        // when the busy claim is taken or released.
        RefreshFileStoreCommand = new DelegateCommand<object>(ExecuteRefresh, CanExecuteRefresh)
            .ObservesProperty(() => SelectedDirectory)
            .ObservesProperty(() => BusyIndicator.IsClaimed);

        DeleteCommand = new DelegateCommand<object>(ExecuteDelete, CanExecuteDelete)
            .ObservesProperty(() => SelectedFile);

        // Every change of SelectedDirectory, including a change to null, reloads the file list.
        Observe(nameof(SelectedDirectory), LoadSelectedDirectory);
        // The initial load is fire-and-forget; RefreshAsync reports its own failures to the error
        // sink.
        RefreshAsync().IgnoreExceptions();
    }

    public DelegateCommand<object> RefreshFileStoreCommand { get; }

    public DelegateCommand<object> DeleteCommand { get; }

    public IMacroFile SelectedFile
    {
        get => m_selectedFile;
        set => UpdateProperty(ref m_selectedFile, value);
    }

    public IMacroDirectory SelectedDirectory
    {
        get => m_selectedDirectory;
        set
        {
            if (!UpdateProperty(ref m_selectedDirectory, value))
                return;
            
            // Stores the selected path in the shared state; RefreshAsync falls back to this value
            // when the dialog has no selection of its own.
            m_state.SelectedRepository = value?.Path?.EscapedServerPath;
        }
    }

    protected IMessageBoxFacade MessageBoxFacade { get; }

    /// <summary>
    /// Files is cleared before the null check, so clearing the selection leaves an empty list. The
    /// listing task is shown in the progress tracker, then read with Result, which blocks until the
    /// listing has finished.
    /// </summary>
    private void LoadSelectedDirectory()
    {
        using (BusyIndicator.Claim())
        {
            Files.Clear();

            if (SelectedDirectory == null)
                return;

            try
            {
                var task = SelectedDirectory.ListFiles();
                m_progressTracker.ShowProgressTracker(task, null, "Loading files");
                Files.AddRange(task.Result);
            }
            catch (Exception e)
            {
                m_resolver.Resolve<IErrorSink>().ReportError(e, "Failed to list files.");
            }
        }
    }

    private bool CanExecuteRefresh(object arg) => SelectedDirectory != null && !BusyIndicator.IsClaimed;

    private void ExecuteRefresh(object obj)
    {
        m_progressTracker.ShowProgressTracker(RefreshAsync(), null, "Refreshing");
    }

    private async Task RefreshAsync()
    {
        // Must run on the UI thread, because it changes collections bound to the view and sets
        // SelectedDirectory.
        TaskUtilities.VerifyAccess();
        
        try
        {
            // The old selection and its path are captured before Directories is cleared and
            // refilled with new instances.
            var selection = SelectedDirectory;
            var selectedPath = selection?.Path?.EscapedServerPath;
            Directories.Clear();

            using (BusyIndicator.Claim())
                Directories.AddRange(await m_repository.ListDirectories().ConfigureAwait(true));

            if (ShowWasteBin)
                Directories.Add(m_repository.GetWasteBin(Directories.ToArray()));

            // Target choice: first the directory whose path matches the previous selection, then
            // the one matching m_state.SelectedRepository, then the first directory. For example,
            // with no previous selection and a stored path of "b" among "a" and "b", "b" is
            // chosen.
            selection = selection == null ? null : Directories.FirstOrDefault(a => a.Path?.EscapedServerPath == selectedPath);
            selection ??= Directories.FirstOrDefault(a => a.Path?.EscapedServerPath == m_state.SelectedRepository);
            var target = selection ?? Directories.FirstOrDefault();
            // If the target equals the current selection, it is first set to null so that the
            // setter sees a change and the file list is reloaded.
            if (target != null && Equals(SelectedDirectory, target))
                SelectedDirectory = null;
            SelectedDirectory = target;
        }
        catch (Exception e)
        {
            m_resolver.Resolve<IErrorSink>().ReportError(e, "Failed to list directories");
        }
    }

    private bool CanExecuteDelete(object arg) => SelectedFile != null;

    /// <summary>
    /// Asks for confirmation, then moves the file to the recycle bin if it can; otherwise it
    /// deletes it through the repository under a progress tracker. The file leaves Files only when
    /// neither step throws.
    /// </summary>
    private void ExecuteDelete(object obj)
    {
        using (BusyIndicator.Claim())
        {
            var doomedFile = SelectedFile;

            if (doomedFile == null)
                return;

            var result = m_resolver.Resolve<IMessageBoxFacade>().ShowDialog(
                "Are you sure you want to delete this file?",
                "Confirm delete",
                MessageBoxButton.YesNo,
                MessageBoxImage.Exclamation);

            if (result != MessageBoxResult.Yes)
                return;

            try
            {
                if (doomedFile.CanBeMovedToRecycleBin)
                    doomedFile.MoveToRecycleBin(CancellationToken.None);
                else
                    m_progressTracker.ShowProgressTracker(m_repository.Delete(doomedFile.Path, CancellationToken.None), null, "Deleting document");

                Files.Remove(doomedFile);
            }
            catch (Exception error)
            {
                m_resolver.Resolve<IErrorSink>().ReportError(error, "Failed to delete the file.");
            }
        }
    }
}
