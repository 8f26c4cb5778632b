/*
 * Backs the dialog for creating a new list, which can be plain, by region, of regions, or a child
 * of an existing list. The view model only collects the inputs and validates them, then closes
 * with a positive result: the name, the type, the save location (one embedded storage picker), the
 * parent (a second storage picker or a fixed parent) and an optional region key. It leaves the
 * list's paths and key type to be read from its properties. Validation goes through
 * IDataErrorInfo, and the names of failing properties are kept in a set that decides whether
 * CreateCommand is enabled. Property-change handlers re-raise dependent properties so that
 * bindings revalidate when the type, the parent or the location changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Communication;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
    public sealed class CreateNewListDialogViewModel : WindowViewModelBase<IDialogView<CreateNewListDialogViewModel>>, IDataErrorInfo
    {
        private readonly MruRegionKeys m_mruRegionKeys;
        private readonly IStorageRepository m_storageRepository;
        private readonly IUsageCounter m_usageCounter;
        /// <summary>
        /// Captured once and used by IsFileNameValid to check names of "of region" lists.
        /// </summary>
        private readonly char[] m_invalidFileNameCharacters = Path.GetInvalidFileNameChars();
        /// <summary>
        /// Holds the property names whose last indexer query returned an error. A HashSet means
        /// repeated failures of one column count once.
        /// </summary>
        private readonly HashSet<string> m_validationErrors = new HashSet<string>();
        private readonly IErrorSink m_errorSink;

        public CreateNewListDialogViewModel(IDialogView<CreateNewListDialogViewModel> view, MyListsStorageViewModel myListsStorageViewModel, MyListsStorageViewModel chooseParentViewModel, MruRegionKeys mruRegionKeys, RegionKeySourceViewModel regionKeySourceViewModel, IStorageRepository storageRepository, IUsageCounter usageCounter, IErrorSink errorSink, IShowHelpTopic showHelp)
            : base(view, "CreateNewListDialogViewModel", showHelp, "mylistscreatedialog")
        {
            SaveLocationViewModel = myListsStorageViewModel;
            ChooseParentViewModel = chooseParentViewModel;
            // Both embedded storage pickers have state saving switched off before any selection is
            // requested on them.
            SaveLocationViewModel.ShouldSaveState = false;
            ChooseParentViewModel.ShouldSaveState = false;

            m_mruRegionKeys = mruRegionKeys;
            RegionKeySource = regionKeySourceViewModel;
            m_storageRepository = storageRepository;
            m_usageCounter = usageCounter;
            m_errorSink = errorSink;
            // The command is enabled only while no column is recorded as failing. The
            // ObservesProperty calls re-query CanExecute when these properties change, and it
            // reads the set as the view's bindings last filled it through the indexer.
            CreateCommand = new DelegateCommand(ExecuteCreate, () => m_validationErrors.Count == 0)
                .ObservesProperty(() => Name)
                .ObservesProperty((() => ChooseParentViewModel))
                .ObservesProperty((() => SaveLocationViewModel))
                .ObservesProperty(() => SelectedRegionKey);

            // Name validation depends on Type, because "of region" lists use the file-name check.
            // So a type change re-raises Name and ChooseParentViewModel to force revalidation.
            Observe(nameof(Type), () =>
            {
                OnPropertyChanged(nameof(ShowParentPicker));
                OnPropertyChanged(nameof(ShowRegionKeyPicker));
                OnPropertyChanged(nameof(ChooseParentViewModel));
                OnPropertyChanged(nameof(Name));
            });
            // SelectedParent is computed and has no backing field, so anything derived from it is
            // re-raised here, including the "parent required" validation.
            Observe(nameof(SelectedParent), () =>
            {
                OnPropertyChanged(nameof(SelectedRegionKey));
                OnPropertyChanged(nameof(ShowRegionKeyPicker));
                OnPropertyChanged(nameof(ChooseParentViewModel));
            });

            // Changing the save location changes uniqueness (Name), the "location required" check
            // and the share-level comparison.
            SaveLocationViewModel.Observe(nameof(MyListsStorageViewModel.SelectedRepository), () =>
            {
                OnPropertyChanged(nameof(Name));
                OnPropertyChanged(nameof(SaveLocationViewModel));
                OnPropertyChanged(nameof(ShowAccessWarning));
            });
            ChooseParentViewModel.Observe(nameof(MyListsStorageViewModel.SelectedRepository), () =>
            {
                OnPropertyChanged(nameof(ShowAccessWarning));
            });

            // Bridges the picker's selection into this model's computed SelectedParent, which in
            // turn triggers the SelectedParent handler above.
            ChooseParentViewModel.Observe(nameof(MyListsStorageViewModel.SelectedList), () =>
            {
                OnPropertyChanged(nameof(SelectedParent));
            });
            View.Model = this;
        }

        /// <summary>
        /// Nothing is created here. The dialog closes with true and the result stays in this
        /// model's properties. The region key is recorded as most-recently-used only when one was
        /// picked. The usage key includes the enum name, for example
        /// "MainApp.MyListsActivity.CreateNewList.Child".
        /// </summary>
        private void ExecuteCreate()
        {
            if (SelectedRegionKey != null)
            {
                m_mruRegionKeys.Add(SelectedRegionKey);
                m_usageCounter.Increment("MainApp.MyListsActivity.CreateNewListWithRegionKey");
            }
            m_usageCounter.Increment($"MainApp.MyListsActivity.CreateNewList.{Type}");
            View.Close(true);
        }

        public ICommand CreateCommand { get; }

        public string Name
        {
            get => m_name;
            set => UpdateProperty(ref  m_name, value);
        }

        /// <summary>
        /// The name plus extension is resolved against the root path. VirtualPath uses the
        /// repository path instead. For example, Name "Sales" with Type OfRegion gives
        /// "Sales.mbsf".
        /// </summary>
        public Mri ActualPath => SaveLocationViewModel.SelectedRepository.Root.Path.Combine(Name + Extension);
        public Mri VirtualPath => SaveLocationViewModel.SelectedRepository.Path.Combine(Name + Extension);

        private string Extension => Type == CreateListType.OfRegion ? ".mbsf" : ".mbndl";

        public bool ShowParentPicker => Type == CreateListType.Child && !IsLockedChildList;
        public bool ShowFixedParent => Type == CreateListType.Child && IsLockedChildList;
        /// <summary>
        /// The region key picker appears only for child lists whose parent file has the ".mbsf"
        /// extension.
        /// </summary>
        public bool ShowRegionKeyPicker => Type == CreateListType.Child && SelectedParent?.Path.FileExtension == ".mbsf";

        /// <summary>
        /// A parent fixed by Initialize takes precedence over the picker. The `as` cast gives null
        /// for selected items of any other type.
        /// </summary>
        public MyListsFileItemViewModel SelectedParent => m_parent ?? ChooseParentViewModel.SelectedList as MyListsFileItemViewModel;

        /// <summary>
        /// The parent path is paired with the Id of the root of the repository chosen in
        /// ChooseParentViewModel, and this holds even when the parent is fixed.
        /// </summary>
        public SourceAwareMri PickedParent => SelectedParent == null ? null : new SourceAwareMri(SelectedParent.Path, ChooseParentViewModel.SelectedRepository.Root.Id);

        public CreateListType Type
        {
            get => m_type;
            set => UpdateProperty(ref m_type, value);
        }

        /// <summary>
        /// Plain lists have no key type. A child of an ".mbsf" parent is keyed by "Region", and any
        /// other child takes its parent's key type. An unlisted enum value throws.
        /// </summary>
        public string KeyType
        {
            get
            {
                switch (Type)
                {
                    case CreateListType.ByRegion:
                        return "Region";
                    case CreateListType.Plain:
                        return null;
                    case CreateListType.OfRegion:
                        return "Region";
                    case CreateListType.Child:
                        if (SelectedParent.Path.FileExtension == ".mbsf")
                        {
                            return "Region";
                        }
                        return SelectedParent.KeyType;
                    default:
                        throw new InvalidOperationException("Unknown list type.");
                }
            }
        }

        public bool IsListOfRegions => Type == CreateListType.OfRegion;

        public List<AttributeValueViewModel> CuratedRegionKeys { get; private set; }

        public SearchableAttributeSource SearchableAttributeSource { get; private set; }

        public string SelectedRegionKey
        {
            get => m_selectedRegionKey;
            set => UpdateProperty(ref m_selectedRegionKey, value);
        }

        public MyListsStorageViewModel SaveLocationViewModel { get; }
        public MyListsStorageViewModel ChooseParentViewModel { get; }

        public RegionKeySourceViewModel RegionKeySource { get; }
        private bool m_documentList;

        /// <summary>
        /// The warning is suppressed in document-list mode and shown only for child lists when the
        /// save location's share level compares lower than the parent's. A missing repository on
        /// either side counts as ShareLevel.Custom.
        /// </summary>
        public bool ShowAccessWarning => !m_documentList && 
            Type == CreateListType.Child && 
              ((SaveLocationViewModel.SelectedRepository?.Root.ShareLevel ?? ShareLevel.Custom) < 
               (ChooseParentViewModel.SelectedRepository?.Root.ShareLevel ?? ShareLevel.Custom));

        public string Error { get; }
        /// <summary>
        /// Each query both returns the message and updates m_validationErrors, which keeps
        /// CreateCommand's enabled state in step with what the view shows. Unlisted columns always
        /// pass and are removed from the set.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var error = columnName switch
                {
                    nameof(Name) => ValidateName(),
                    nameof(ChooseParentViewModel) => ShowParentPicker && SelectedParent == null
                        ? "A parent list is required"
                        : null,
                    nameof(SaveLocationViewModel) => !IsParentPicker && SaveLocationViewModel.SelectedRepository == null
                        ? "A storage location is required"
                        : null,
                    _ => null
                };

                if (error == null)
                {
                    m_validationErrors.Remove(columnName);
                }
                else
                {
                    m_validationErrors.Add(columnName);
                }

                return error;
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: the parent-picker mode skips
        /// everything, then uniqueness (only once a location is chosen), then a file-name character
        /// check for "of region" lists, or the primary-name validator for the other types.
        /// </summary>
        private string ValidateName()
        {
            if (IsParentPicker)
            {
                return null;
            }

            if (SaveLocationViewModel.SelectedRepository != null && !SaveLocationViewModel.IsNameUnique(Name))
            {
                return "A list with this name already exists in this location";
            }

            if (Type == CreateListType.OfRegion)
            {
                if (IsFileNameValid(Name))
                {
                    return null;
                }
                return "Invalid characters in file name";
            }

            // Only the first two tuple elements are used. The message is returned when the
            // validator reports the name as invalid.
            return PrimaryNameValidator.IsPrimaryNameValid(Name, 24) switch {
                var (isValid, errorMessage, _) when isValid => (string)null,
                var (isValid, errorMessage, _) => errorMessage
            };
        }

        private bool IsFileNameValid(string name)
        {
            // The name is valid when it shares no character with the platform's invalid file-name
            // set.
            return !name.Intersect(m_invalidFileNameCharacters).Any();
        }

        public bool IsParentPicker { get; set; }

        /// <summary>
        /// In this mode the dialog only picks a parent. Name and location validation are skipped,
        /// and m_documentList hides the access warning.
        /// </summary>
        public void InitializeAsParentPickerForDocumentList()
        {
            IsParentPicker = true;
            Type = CreateListType.Child;
            m_documentList = true;
        }

        /// <summary>
        /// Both pickers are pointed at the same location, and the type defaults to ByRegion.
        /// </summary>
        public void Initialize(Mri mri, string name)
        {
            Name = name;
            Type = CreateListType.ByRegion;
            SaveLocationViewModel.RequestSelection(mri);
            ChooseParentViewModel.RequestSelection(mri);
        }

        /// <summary>
        /// Locks the dialog to a given parent. The parent picker is hidden in favour of
        /// FixedParent, and raising PropertyChanged with an empty name refreshes every binding,
        /// since m_parent does not notify on its own.
        /// </summary>
        public void Initialize(Mri mri, MyListsFileItemViewModel parent, string name)
        {
            Name = name;
            Type = CreateListType.Child;
            SaveLocationViewModel.RequestSelection(mri);
            m_parent = parent;
            FormatParentString(parent.VirtualPath);
            IsLockedChildList = true;
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Runs fire-and-forget. FixedParent stays null until the repository returns the formatted
        /// path, and any failure is reported to the error sink because it cannot escape an async
        /// void method.
        /// </summary>
        private async void FormatParentString(Mri parent)
        {
            TaskUtilities.VerifyAccess();
            try
            {
                var result = await m_storageRepository.FormatPath(parent);
                FixedParent = result;
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Error formatting parent path");
            }
        }

        private string m_fixedParent;
        private bool m_isLockedChildList;
        private MyListsFileItemViewModel? m_parent;
        private string m_selectedRegionKey;
        private string m_name;
        private CreateListType m_type;

        public string FixedParent
        {
            get => m_fixedParent;
            private set => UpdateProperty(ref m_fixedParent, value);
        }

        public bool IsLockedChildList
        {
            get => m_isLockedChildList;
            set => UpdateProperty(ref m_isLockedChildList, value);
        }
    }
}
