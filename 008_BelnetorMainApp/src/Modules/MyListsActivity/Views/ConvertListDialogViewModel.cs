/*
 * Drives the dialog that moves a list, and optionally its child lists, into My Lists. The user
 * picks a target folder and names; every name is checked against the names already in that folder,
 * against the other names being converted, and against the primary-name rules. Changing the
 * selected folder reloads the existing names and revalidates everything, and each ChildName calls
 * back into the parent view model for both validation and command refresh. Initialize seeds the
 * names and, for a child list, preselects the parent's folder in both storage views. Result
 * returns the final names once Create closes the view.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

using Prism.Commands;

namespace Belnetor.MainApp.Modules.MyListsActivity.Views
{
    public sealed class ConvertListDialogViewModel : WindowViewModelBase<IDialogView<ConvertListDialogViewModel>>, IDataErrorInfo
    {
        /// <summary>
        /// Filled only when a repository is selected, from every file under it recursively, and
        /// used for the "already exists" check.
        /// </summary>
        private HashSet<string> m_existingNames;
        private string m_name;
        private string m_title;
        private string m_defaultName;
        private bool m_isChildList;
        private ListProperties m_parent;

        public ObservableCollection<ChildName> Children { get; } = new ObservableCollection<ChildName>();

        public ConvertListDialogViewModel(
            IDialogView<ConvertListDialogViewModel> view,
            MyListsStorageViewModel myListsStorageViewModel,
            MyListsStorageViewModel parentSaveLocation,
            IShowHelpTopic showHelp = null, string helpTopic = null)
                : base(view, nameof(ConvertListDialogViewModel), showHelp, helpTopic)
        {
            view.Model = this;
            SaveListsViewModel = myListsStorageViewModel;
            ParentSaveLocation = parentSaveLocation;
            CreateCommand = new DelegateCommand(ExecuteCreate, CanExecuteCreate).ObservesProperty(() => Name);
            // Each folder change refreshes the clash set, the access warning and every name's
            // error state, so errors always refer to the current folder.
            SaveListsViewModel.Observe(nameof(SaveListsViewModel.SelectedRepository), () =>
            {
                if (SaveListsViewModel.SelectedRepository != null)
                {
                    m_existingNames = Activity.GetFilesRecursive(SaveListsViewModel.SelectedRepository).ToHashSet(x => x.Name);
                }
                OnPropertyChanged(nameof(ShowAccessWarning));
                Revalidate();
            });
            // The parent location affects only the access warning, so no revalidation is needed
            // here.
            ParentSaveLocation.Observe(nameof(ParentSaveLocation.SelectedRepository), () =>
            {
                OnPropertyChanged(nameof(ShowAccessWarning));
            });
        }

        public DelegateCommand CreateCommand { get; }

        /// <summary>
        /// View model for the folder structure.
        /// </summary>
        public MyListsStorageViewModel SaveListsViewModel { get; }
        public MyListsStorageViewModel ParentSaveLocation { get; }

        public string Name
        {
            get => m_name;
            set => UpdateProperty(ref m_name, value);
        }

        public string DefaultName
        {
            get => m_defaultName;
            set => UpdateProperty(ref m_defaultName, value);
        }

        public string Title
        {
            get => m_title;
            set => UpdateProperty(ref m_title, value);
        }

        public bool ShowChildren => Children.Any();

        /// <summary>
        /// ActualDirectory is the root of the selected repository, while VirtualDirectory is the
        /// selected folder itself.
        /// </summary>
        public Mri ActualDirectory => SaveListsViewModel.SelectedRepository.Root.Path;
        public Mri VirtualDirectory => SaveListsViewModel.SelectedRepository.Path;

        /// <summary>
        /// Pairs the main name with the children's names in their current order.
        /// </summary>
        public ListChildrenNames Result => new ListChildrenNames(Name, Children?.Select(x => x.Name));

        public record ListChildrenNames(string Name, IEnumerable<string> Children);

        /// <summary>
        /// Shown only for a child list, when the save location's root share level is lower than the
        /// parent location's root share level and both are known.
        /// </summary>
        public bool ShowAccessWarning
        {
            get
            {
                if (m_isChildList)
                {
                    var parentShareLevel = SaveListsViewModel.SelectedRepository?.Root.ShareLevel;
                    var childShareLevel = ParentSaveLocation.SelectedRepository?.Root.ShareLevel;
                    return parentShareLevel < childShareLevel && parentShareLevel != null && childShareLevel != null;
                }
                return false;
            }
        }

        public string this[string columnName]
        {
            get
            {
                return columnName switch
                {
                    nameof(Name) => ValidateName(Name),
                    _ => null
                };
            }
        }

        /// <summary>
        /// Checks run in order: a clash with an existing file in the folder, then a duplicate among
        /// the names being converted, then the 24-character primary-name rules.
        /// </summary>
        private string ValidateName(string name)
        {
            if (SaveListsViewModel.SelectedRepository != null && m_existingNames.Contains(name))
            {
                return "A list with this name aleady exists in this location";
            }
            // Builds the main name plus all child names and keeps every occurrence after the first
            // of each value. For children "A" and "B" with Name "A", the extras are ["A"], so both
            // "A" entries report the duplicate error.
            if (Children.Select(x => x.Name).Append(Name).GroupBy(x => x).SelectMany(g => g.Skip(1))
                .FirstOrDefault(x => x == name) != null)
            {
                return "One of the lists to be converted already has this name";
            }

            var (valid, error, _) = PrimaryNameValidator.IsPrimaryNameValid(name,primaryNameLength:24);
            return valid ? null : error;
        }

        /// <summary>
        /// Raising PropertyChanged for Name makes the bindings query the error indexers again, for
        /// the main name and for each child.
        /// </summary>
        public void Revalidate()
        {
            OnPropertyChanged(nameof(Name));
            Children.ForEach(x => x.Validate());
        }

        public string Error { get; }

        private void ExecuteCreate()
        {
            View.Close(true);
        }

        /// <summary>
        /// Create stays disabled until the main name and every child name pass validation.
        /// </summary>
        private bool CanExecuteCreate()
        {
            return ValidateName(Name) == null && Children.All(x => ValidateName(x.Name) == null);
        }

        /// <summary>
        /// A non-null parent marks this as a child list and moves both folder pickers to the
        /// parent's folder.
        /// </summary>
        public void Initialize(string name, ListProperties parent, IEnumerable<string> children)
        {
            Name = name;
            DefaultName = Name;
            m_parent = parent;
            if (parent != null)
            {
                m_isChildList = true;
                var itemName = parent.Source.ToString();
                // Takes the parent's source path up to its last '/', so "lists/team/sales" selects
                // the folder "lists/team".
                var folder = new Mri(itemName.Remove(itemName.LastIndexOf('/')));
                SaveListsViewModel.RequestSelection(folder);
                ParentSaveLocation.RequestSelection(folder);
            }

            Title = $"Move {Name} to My lists";
            // Adding children does not change Name, so the command's CanExecute is raised
            // explicitly to account for them.
            Children.AddRange(children.Select(x => new ChildName(x, this)));
            CreateCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// An editable child name whose validation comes from the owning dialog, so it is checked
        /// against the folder and against its siblings.
        /// </summary>
        public sealed class ChildName : ZallaRen.AnalyticsProperties.PropertyChangedBase, IDataErrorInfo
        {
            private readonly ConvertListDialogViewModel m_viewModel;
            private string m_name;

            /// <summary>
            /// The view model is stored before Name is set, because the Name setter calls back into
            /// it.
            /// </summary>
            public ChildName(string name, ConvertListDialogViewModel viewModel)
            {
                DefaultName = name;
                m_viewModel = viewModel;
                Name = name;
                // Edits to a child name re-evaluate Create, which the parent's observation of its
                // own Name would not catch.
                Observe(nameof(Name), () => m_viewModel.CreateCommand.RaiseCanExecuteChanged());
            }

            public string Name
            {
                get => m_name;
                set
                {
                    // A real change revalidates every name, so a duplicate error on a sibling
                    // clears or appears as soon as this name changes.
                    if (UpdateProperty(ref m_name, value))
                    {
                        m_viewModel.Revalidate();
                    }
                }
            }

            public string DefaultName { get; }
            public string Error { get; }
            public void Validate() => OnPropertyChanged(nameof(Name));

            public string this[string columnName]
            {
                get
                {
                    return columnName switch
                    {
                        nameof(Name) => m_viewModel.ValidateName(Name),
                        _ => null
                    };
                }
            }
        }
    }
}
