/*
 * Backs the dialog that confirms renaming or moving a list. It checks the new name through
 * IDataErrorInfo and lists the documents that refer to the list, grouped by source. Initialize
 * must run before the dialog is shown, since validation reads the repository and path it sets. The
 * OK command sets ProceedWithRename and closes the view, and the controller reads both the name
 * and that flag afterwards.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.ViewModels;

using Prism.Commands;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views
{
    public sealed class ConfirmRenameDialogViewModel : WindowViewModelBase<ConfirmRenameDialogView>, IDataErrorInfo
    {
        private string m_name;
        private MyListsDirectoryViewModel m_selectedRepository;
        private Mri m_currentPath;
        private string m_title;

        public ObservableCollection<ReferredDocumentViewModel> Documents { get; } =
            new ObservableCollection<ReferredDocumentViewModel>();

        public ConfirmRenameDialogViewModel(ConfirmRenameDialogView view)
            : base(view, nameof(ConfirmRenameDialogViewModel))
        {
            view.Model = this;
            // OK is enabled when the name is valid, or always when renaming is not allowed,
            // because then the dialog only confirms a move. The command re-checks whenever Name
            // changes.
            OkCommand = new DelegateCommand<object>(ExecuteOk, obj => ValidateName() == null || !CanRename)
                .ObservesProperty(() => Name);
        }

        public string Name
        {
            get => m_name;
            set => UpdateProperty(ref m_name, value);
        }

        public string WarningText { get; private set; }

        private void ExecuteOk(object obj)
        {
            ProceedWithRename = true;
            View.Close();
        }

        public ICommand OkCommand { get; }
        public bool? ProceedWithRename { get; private set; }
        public bool CanRename { get; private set; }
        public string Error { get; }

        public string Title
        {
            get => m_title;
            set => UpdateProperty(ref m_title, value);
        }

        /// <summary>
        /// WPF binding queries this for each bound property; only Name has a rule, and every other
        /// column reports no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return columnName switch
                {
                    nameof(Name) => ValidateName(),
                    _ => null
                };
            }
        }

        /// <summary>
        /// The checks run in order and the first failure wins: an empty name, then the length rules
        /// for the file type, then a name clash in the selected folder.
        /// </summary>
        private string ValidateName()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return "The name cannot be empty.";
            }

            // For files with the ".mbndl" extension the primary-name validator applies with a
            // 24-character limit. Other files only fail when longer than 250 characters, so a
            // 251-character name gives "Name too long".
            var error = m_currentPath.FileExtension == ".mbndl"
                ? ZallaRen.Utilities.PrimaryNameValidator.IsPrimaryNameValid(Name, primaryNameLength: 24).ErrorMessage
                : Name.Length > 250? "Name too long": null;

            if (error != null)
            {
                return error;
            }

            // Uses exact, case-sensitive string equality against every file in the selected
            // repository.
            return m_selectedRepository.AllFiles.Any(f => f.Name == Name) ? "List with that name already exists." : null;
        }

        public void Initialize(IReadOnlyCollection<ReferringFileItem> referringDocuments, string name,
            MyListsDirectoryViewModel selectedRepository, Mri currentPath, bool canRename)
        {
            // Name is set after the repository and path, since setting it triggers validation,
            // which reads them.
            m_selectedRepository = selectedRepository;
            m_currentPath = currentPath;
            CanRename = canRename;
            Name = name;

            Title = "Confirm rename";

            // Null or empty collections skip the warning and the document list, leaving the title
            // as "Confirm rename".
            if (referringDocuments is { Count: > 0 })
            {
                // Entries without a source document are dropped, and the rest are grouped so each
                // referring document appears once with all of its references.
                var items = referringDocuments
                    .Where(file => file.SourceDocument != null)
                    .GroupBy(file => file.SourceDocumentDescription);

                // When renaming is not allowed the operation is presented as a move, which changes
                // both the warning and the title.
                if (canRename)
                {
                    WarningText = "The list is used in one or more places, renaming this list will break those usages.";
                }
                else
                {
                    WarningText =
                        "The list is used in one or more places, moving this list will break those usages.";
                    Title = "Confirm move";
                }

                // Groups are added sorted by description, so the list order does not depend on the
                // input order.
                foreach (var item in items.OrderBy(a=>a.Key))
                {
                    var viewModel = new ReferredDocumentViewModel(item.Key, item.AsReadOnlyCollection());
                    Documents.Add(viewModel);
                }
            }
        }
    }
}
