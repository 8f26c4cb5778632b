/*
 * View model for the macro open dialog. It builds on the shared file dialog logic with an Open
 * command and a context menu that lists the selected file's history. Open closes the dialog with
 * the current file selection. Choosing a historical revision first stores it in
 * SpecificMacroRevision and then closes the dialog. The controller reads both values after a true
 * result.
 */
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System.Windows.Input;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage
{
    public class MacroOpenViewModel : MacroFileDialogViewModelBase<IDialogView<MacroOpenViewModel>>
    {
        /// <summary>
        /// Created once per dialog and refilled each time the context menu opens.
        /// </summary>
        private readonly FileHistoryAndReferrers m_fileHistoryAndReferrers;


        public MacroOpenViewModel(IResolver resolver, IDialogView<MacroOpenViewModel> view, IErrorSink errorSink, IProgressTrackerController progress, IMacroFileRepository repository, IAccountRoleSource accountRoleSource, IMessageBoxFacade message, IShowHelpTopic showHelp)
            : base(resolver, view, progress, repository, message, nameof(MacroOpenViewModel), showHelp, "macroopendialog")
        {
            OpenCommand = new DelegateCommand<object>(ExecuteOpen, CanExecuteOpen)
                .ObservesProperty(() => SelectedFile);

            // This command does not observe any property, because its CanExecute depends only on
            // the revision passed as parameter.
            OpenHistoricalMacroCommand = new DelegateCommand<Mri>(ExecuteOpenHistoricalMacro, CanExecuteOpenHistoricalMacro);

            // Only file history is collected here; searching for referenced documents is turned
            // off.
            m_fileHistoryAndReferrers = new FileHistoryAndReferrers(errorSink, accountRoleSource)
            {
                SearchReferencedDocuments = false
            };

            // When no file is selected, the history list is left as it was.
            ContextMenuOpeningCommand = new DelegateCommand<object>(o =>
            {
                if (SelectedFile != null)
                {
                    m_fileHistoryAndReferrers.UpdateDocumentHistoryList(SelectedFile.File);

                    // The same instance is kept but has been refilled, so a change notification is
                    // raised to make bindings re-read it.
                    OnPropertyChanged(nameof(FileHistoryAndReferrers));
                }
            });

            // The view is bound last, after all commands and the history helper exist.
            view.Model = this;
        }

        private bool CanExecuteOpenHistoricalMacro(Mri commandParameter) => commandParameter != null;

        public ICommand ContextMenuOpeningCommand { get; }

        private void ExecuteOpenHistoricalMacro(Mri commandParameter)
        {
            if (commandParameter == null)
            {
                return;
            }

            // The revision must be set before closing, because the controller reads it once
            // ShowDialog returns.
            SpecificMacroRevision = commandParameter;

            View.Close(true);
        }

        public Mri SpecificMacroRevision { get; private set; }

        public FileHistoryAndReferrers FileHistoryAndReferrers => m_fileHistoryAndReferrers;

        public ICommand OpenHistoricalMacroCommand { get; }

        /// <summary>
        /// Gets the open command.
        /// </summary>
        public DelegateCommand<object> OpenCommand { get; }

        private bool CanExecuteOpen(object arg) => SelectedFile != null;

        private void ExecuteOpen(object obj)
        {
            // The selection itself is the result; the controller reads SelectedFile's path after
            // the dialog closes.
            View.Close(true);
        }
    }
}
