/*
 * Save-as view model: the user picks a directory and types a name, and selecting an existing file
 * copies its name into the box. The name is checked through IDataErrorInfo and by the Save
 * command. Saving asks for confirmation if the name is already in the directory's file list, then
 * builds NewPath and closes the dialog. The waste bin is not offered.
 */
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using Prism.Commands;
using System.ComponentModel;
using System.Windows;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;

public class MacroSaveAsViewModel : MacroFileDialogViewModelBase<IDialogView<MacroSaveAsViewModel>>, IDataErrorInfo
{
    private string m_newFileName;

    public MacroSaveAsViewModel(
        IResolver resolver,
        IDialogView<MacroSaveAsViewModel> view,
        IProgressTrackerController progress,
        IMacroFileRepository repository,
        IMessageBoxFacade message,
        IMacroActivityViewState state,
        IShowHelpTopic showHelp)
        : base(resolver, view, progress, repository, message, state, "MacroSaveAsViewModel", showHelp, "macrosaveasdialog")
    {
        SaveCommand = new DelegateCommand<object>(ExecuteSave, CanExecuteSave).ObservesProperty(() => NewFileName);
        // Picking a file copies its name into NewFileName, which makes it easy to overwrite an
        // existing file.
        Observe(nameof(SelectedFile), () => NewFileName = SelectedFile?.Name);
        view.Model = this;
    }

    protected override bool ShowWasteBin { get; } = false;

    public DelegateCommand<object> SaveCommand { get; }

    public string NewFileName
    {
        get => m_newFileName;
        set => UpdateProperty(ref m_newFileName, value);
    }
    public Mri NewPath { get; private set; }

    /// <summary>
    /// Error messages for the view's binding validation. Only NewFileName is checked; other
    /// columns, and a valid name, yield null.
    /// </summary>
    public string this[string columnName]
    {
        get
        {
            if (columnName == nameof(NewFileName))
            {
                if (string.IsNullOrEmpty(NewFileName))
                    return "The name cannot be empty.";
                if (!MacroFileNameValidator.IsValidFileName(NewFileName))
                    return "The name must start with a letter (a-z or A-Z), then followed by zero or more letters and numbers.";
            }

            return null;
        }
    }
    public string Error => null;

    /// <summary>
    /// Matches the indexer's rules, so Save stays disabled while the name shows an error;
    /// whitespace-only names are also rejected here.
    /// </summary>
    private bool CanExecuteSave(object arg) =>
        !string.IsNullOrWhiteSpace(NewFileName)
        && MacroFileNameValidator.IsValidFileName(NewFileName);

    private void ExecuteSave(object obj)
    {
        // The duplicate check ignores case, so "Macro1" matches an existing "macro1". Answering
        // anything but Yes leaves the dialog open.
        if (Files.Any(x => x.Name.Equals(NewFileName, StringComparison.OrdinalIgnoreCase)) &&
            MessageBoxFacade.ShowDialog($"There is already a document called '{NewFileName}'.\nAre you sure that you want to replace it?",
                                        "Overwrite existing document",
                                        MessageBoxButton.YesNo,
                                        MessageBoxImage.Question) != MessageBoxResult.Yes)
        {
            return;
        }

        // Appends the ".mbndm" extension to the name. NewPath stays null when no directory is
        // selected.
        NewPath = SelectedDirectory?.Path.Combine($"{m_newFileName}.mbndm");
        View.Close(true);
    }
}
