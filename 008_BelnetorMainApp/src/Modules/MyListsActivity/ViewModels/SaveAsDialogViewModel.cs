/*
 * Drives a save-as dialog that picks a target repository and a new name for an existing list file.
 * Initialize must be called with the current path before NewPath, NewActualPath or name validation
 * are used, because they read its extension. Selecting a list in storage copies that list's name
 * into NewName. Changing the repository re-raises Storage and NewName so both are validated again.
 * Save is enabled only while ValidateName finds no error, and both commands close the view with a
 * result flag.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using ZallaRen.Common;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

public sealed class SaveAsDialogViewModel : WindowViewModelBase<IDialogView<SaveAsDialogViewModel>>, IDataErrorInfo
{
    private string m_newName;
    private Mri? m_currentPath;

    public SaveAsDialogViewModel(IDialogView<SaveAsDialogViewModel> view, MyListsStorageViewModel storage) : base(view, nameof(SaveAsDialogViewModel))
    {
        Storage = storage;

        // ObservesProperty makes the command re-query CanExecuteSave whenever NewName changes.
        SaveCommand = new DelegateCommand(ExecuteSave, CanExecuteSave).ObservesProperty(() => NewName);
        CancelCommand = new DelegateCommand(ExecuteCancel);

        // Raising these names makes bindings query the error indexer again, because both the
        // location error and name uniqueness depend on the repository.
        Storage.Observe(nameof(Storage.SelectedRepository), () =>
                                                            {
                                                                OnPropertyChanged(nameof(Storage));
                                                                OnPropertyChanged(nameof(NewName));
                                                            });

        Storage.Observe(nameof(Storage.SelectedList), () => NewName = Storage.SelectedList?.Name);

        view.Model = this;
    }

    public void Initialize(Mri path)
    {
        m_currentPath = path;
        // The dialog starts from the current file's name without extension, and the extension is
        // re-added when the new path is built.
        NewName = path.FileNameWithoutExtension;
        Storage.RequestSelection(path);
    }

    private void ExecuteCancel() => View.Close(false);

    private bool CanExecuteSave() => ValidateName() == null;

    private void ExecuteSave() => View.Close(true);

    public ICommand SaveCommand { get; }

    public ICommand CancelCommand { get; }

    public MyListsStorageViewModel Storage { get; }

    public string NewName
    {
        get => m_newName;
        set => UpdateProperty(ref m_newName, value);
    }

    /// <summary>
    /// Builds the path under the selected repository from the name plus the original extension, for
    /// example "Q1" and ".mbndl" give "Q1.mbndl". NewActualPath does the same under the
    /// repository's root path.
    /// </summary>
    public Mri NewPath => Storage.SelectedRepository!.Path.Combine(NewName + m_currentPath!.FileExtension);
    public Mri NewActualPath => Storage.SelectedRepository!.Root.Path.Combine(NewName + m_currentPath!.FileExtension);

    public string Error { get; }

    /// <summary>
    /// The IDataErrorInfo indexer returns null for no error, so only NewName and Storage can report
    /// errors.
    /// </summary>
    public string this[string columnName]
        => columnName switch
        {
            nameof(NewName) => ValidateName(),
            nameof(Storage) => Storage.SelectedRepository == null ? "A target location must be set" : null,
            _ => null,
        };

    private string? ValidateName()
    {
        if (string.IsNullOrEmpty(NewName))
        {
            return "The name cannot be empty.";
        }

        // Without a repository, no further name checks run; the Storage column reports the missing
        // location instead.
        if (Storage.SelectedRepository == null)
        {
            return null;
        }

        // .mbndl files must pass the primary-name validator, while any other extension is only
        // limited to 250 characters.
        var error = m_currentPath!.FileExtension == ".mbndl" ? PrimaryNameValidator.IsPrimaryNameValid(NewName).ErrorMessage : NewName.Length > 250 ? "Name too long" : null;
        if (error == null)
        {
            // Uniqueness is checked only after the format passes, so a name is never shown both
            // errors at once.
            if (Storage.IsNameUnique(NewName))
            {
                return null;
            }

            error = "List with that name already exists.";
        }
        return error;
    }
}
