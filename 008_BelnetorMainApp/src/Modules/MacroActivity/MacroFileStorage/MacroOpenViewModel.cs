/*
 * Open-dialog view model: a multi-file selection from the view fills SelectedFiles, and the Open
 * command is enabled only while that list is non-empty. Opening the context menu loads the
 * selected file's history; choosing a historical revision stores it in SpecificMacroRevision and
 * closes the dialog. The caller then reads either the revision or SelectedFiles.
 */
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Common;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Utilities;
using Prism.Commands;
using System.Collections;
using System.Windows.Input;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;

public class MacroOpenViewModel : MacroFileDialogViewModelBase<IDialogView<MacroOpenViewModel>>
{
    private readonly FileHistoryAndReferrers m_fileHistoryAndReferrers;

    public List<IMacroFile> SelectedFiles { get; } = new();

    public MacroOpenViewModel(
        IResolver resolver,
        IDialogView<MacroOpenViewModel> view,
        IErrorSink errorSink,
        IProgressTrackerController progress,
        IMacroFileRepository repository,
        IAccountRoleSource accountRoleSource,
        IMessageBoxFacade message,
        IMacroActivityViewState state,
        IShowHelpTopic showHelp)
        : base(resolver, view, progress, repository, message, state, "MacroOpenViewModel", showHelp, "macroopendialog")
    {
        // The Open command observes SelectedFile, but its check counts SelectedFiles, so
        // HandleSelectionChanged raises the change notification explicitly.
        OpenCommand = new DelegateCommand<object>(ExecuteOpen, CanExecuteOpen)
            .ObservesProperty(() => SelectedFile);

        OpenHistoricalMacroCommand = new DelegateCommand<Mri>(ExecuteOpenHistoricalMacro, CanExecuteOpenHistoricalMacro);
        SelectionChangedCommand = new DelegateCommand<IList>(HandleSelectionChanged);

        // Only the file's history is wanted here, so searching for referenced documents is turned
        // off.
        m_fileHistoryAndReferrers = new FileHistoryAndReferrers(errorSink, accountRoleSource)
        {
            SearchReferencedDocuments = false
        };
        // The history list is refreshed on every menu opening, and a property change notification
        // is raised so the bound menu reads the new list.
        ContextMenuOpeningCommand = new DelegateCommand<object>(o =>
        {
            if (SelectedFile != null)
            {
                m_fileHistoryAndReferrers.UpdateDocumentHistoryList(SelectedFile.File);
                OnPropertyChanged(nameof(FileHistoryAndReferrers));
            }
        });

        view.Model = this;
    }

    /// <summary>
    /// Rebuilds SelectedFiles from the view's selection on every change, keeping only IMacroFile
    /// items and skipping any others.
    /// </summary>
    private void HandleSelectionChanged(IList selection)
    {
        SelectedFiles.Clear();
        foreach (var item in selection)
        {
            if (item is IMacroFile file)
                SelectedFiles.Add(file);
        }

        // Open is decided by the files selected here.
        OpenCommand.RaiseCanExecuteChanged();
    }

    public ICommand SelectionChangedCommand { get; }

    private bool CanExecuteOpenHistoricalMacro(Mri commandParameter) => commandParameter != null;
    
    public ICommand ContextMenuOpeningCommand { get; }

    /// <summary>
    /// Setting the revision before closing with true lets the caller return that single revision
    /// instead of the selected files.
    /// </summary>
    private void ExecuteOpenHistoricalMacro(Mri? commandParameter)
    {
        if (commandParameter == null)
            return;
        
        SpecificMacroRevision = commandParameter;
        View.Close(true);
    }

    public Mri SpecificMacroRevision { get; private set; }

    public FileHistoryAndReferrers FileHistoryAndReferrers => m_fileHistoryAndReferrers;
    public ICommand OpenHistoricalMacroCommand { get; }
    public DelegateCommand<object> OpenCommand { get; }

    private bool CanExecuteOpen(object arg) =>
        SelectedFiles.Count > 0;

    private void ExecuteOpen(object obj)
    {
        View.Close(true);
    }
}
