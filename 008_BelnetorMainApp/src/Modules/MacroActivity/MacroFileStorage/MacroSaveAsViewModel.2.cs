/*
 * View model for the macro save-as dialog. It builds on the shared file dialog logic with a file
 * name, validation, and a Save command that produces the target path. Selecting a file copies its
 * name into NewFileName. Validation is reported through IDataErrorInfo and also gates the Save
 * command. Save asks before overwriting a name already in the current directory's list. It then
 * builds NewPath from the selected directory and closes with true.
 */
using ZallaRen;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Common;
using ZallaRen.Extensions;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using System;
using System.Linq;
using System.Windows;
using ZallaRen.WpfClient.Utilities;
using System.ComponentModel;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage
{
    /// <summary>
    /// Save as view model.
    /// </summary>
    public class MacroSaveAsViewModel : MacroFileDialogViewModelBase<IDialogView<MacroSaveAsViewModel>>, IDataErrorInfo
    {
        private string m_newFileName;
        /// <summary>
        /// Construct.
        /// </summary>
        public MacroSaveAsViewModel(IResolver resolver, IDialogView<MacroSaveAsViewModel> view, IProgressTrackerController progress, IMacroFileRepository repository, IMessageBoxFacade message, IShowHelpTopic showHelp)
            : base (resolver, view, progress, repository, message, nameof(MacroSaveAsViewModel), showHelp, "macrosaveasdialog")
        {
            // The command re-checks CanExecuteSave each time NewFileName changes.
            SaveCommand = new DelegateCommand<object>(ExecuteSave, CanExecuteSave)
                .ObservesProperty(() => NewFileName)
                ;

            // Picking an existing file fills in its name, which makes overwriting that file a
            // one-click choice.
            Observe(nameof(SelectedFile), () =>
            {
                // Clearing the selection sets the name to null.
                NewFileName = SelectedFile?.Name;
            });

            view.Model = this;
        }

        /// <summary>
        ///  The save command.
        /// </summary>
        public DelegateCommand<object> SaveCommand { get; }

        /// <summary>
        /// The new file name.
        /// </summary>
        public string NewFileName
        {
            get
            {
                return m_newFileName;
            }

            set
            {
                UpdateProperty(ref m_newFileName, value);
            }
        }

        /// <summary>
        /// The new path.
        /// </summary>
        public Mri NewPath { get; private set; }
        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Only NewFileName is validated; every other property reports no error.
                if (columnName == nameof(NewFileName))
                {
                    // The empty check comes first, so a blank name gets the simpler message before
                    // the format check runs.
                    if (string.IsNullOrEmpty(NewFileName))
                    {
                        return "The name cannot be empty.";
                    }

                    if (!MacroFileNameValidator.IsValidFileName(NewFileName))
                    {
                        return "The name must start with a letter (a-z or A-Z), then followed by zero or more letters and numbers.";
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Save is disabled for null, empty or whitespace-only names and for names the validator
        /// rejects.
        /// </summary>
        private bool CanExecuteSave(object arg) => string.IsNullOrWhiteSpace(NewFileName) == false && MacroFileNameValidator.IsValidFileName(NewFileName);

        /// <summary>
        /// Execute save command.
        /// </summary>
        private void ExecuteSave(object obj)
        {
            // The comparison ignores case, so "Macro1" matches an existing "macro1". Only the
            // files of the currently selected directory are checked.
            if (Files.Any(x => x.Name.Equals(NewFileName, StringComparison.OrdinalIgnoreCase)))
            {
                var result = MessageBoxFacade.ShowDialog($"There is already a document called '{NewFileName}'.\nAre you sure that you want to replace it?", "Overwrite existing document", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            // The extension is appended to the name, so "Report" becomes "Report.mbndm" under the
            // directory path. With no directory selected, NewPath is null.
            NewPath = SelectedDirectory?.Path.Combine(m_newFileName + ".mbndm");

            // The dialog closes with true even when NewPath is null.
            View.Close(result: true);
        }
    }

}
