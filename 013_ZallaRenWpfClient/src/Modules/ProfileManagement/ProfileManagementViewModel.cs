/*
 * Backs a profile editing dialog. On construction it loads communication profiles from the profile
 * manager service into an observable list of editable items. It then selects the last saved
 * profile if it is present, otherwise the first item. The add, delete, duplicate, save and cancel
 * commands act on that list and its selection. Save converts every item back to a communication
 * profile, saves the whole list, applies the selected one by id and closes the view with true.
 * Save stays enabled only while the selected item has a description and user name, so the selected
 * item's property changes re-raise SaveCommand's can-execute state.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Extensions;
using ZallaRen.WindowsClient.Profile;
using ZallaRen.Communication.ProfileManagement;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZallaRen.WpfClient.Modules.ProfileManagement
{
    public sealed partial class ProfileManagementViewModel : ViewModel<IProfileManagementView>
    {
        private readonly IProfileManagerService m_profileManagerService;

        /// <summary>
        /// Items edited in the dialog. LoadProfiles may replace this instance, which happens in the
        /// constructor before view.Model is assigned.
        /// </summary>
        public ObservableCollection<ProfileSettingsItem> Profiles { get; private set; } = [];

        /// <summary>
        /// Generated SelectedProfile property. Setting it refreshes CanSave, IsSelectedProfile and
        /// the can-execute state of the three commands, and OnSelectedProfileChanging moves the
        /// PropertyChanged subscription.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CanSave), nameof(IsSelectedProfile))]
        [NotifyCanExecuteChangedFor(nameof(SaveCommand), nameof(DeleteProfileCommand), nameof(DuplicateProfileCommand))]
        private ProfileSettingsItem m_selectedProfile;

        public ProfileManagementViewModel(IProfileManagementView view, IProfileManagerService profileManagerService) : base(view)
        {
            m_profileManagerService = profileManagerService ?? throw new ArgumentNullException(nameof(profileManagerService));

            // Loading before view.Model is set lets the view bind to the filled list and the
            // initial selection.
            LoadProfiles();

            view.Model = this;
        }

        /// <summary>
        /// Password and server are not checked. A selected item with a blank description or user
        /// name keeps Save disabled.
        /// </summary>
        private bool CanSave =>
            SelectedProfile is not null &&
                SelectedProfile.Description.IsNullOrEmpty() == false &&
                SelectedProfile.UserName.IsNullOrEmpty() == false;

        private bool CanDeleteProfile()
        {
            return SelectedProfile != null;
        }

        private bool CanDuplicateProfile()
        {
            return SelectedProfile != null;
        }

        [RelayCommand]
        private void AddProfile()
        {
            // A new item starts blank on Prod, so Save stays disabled until its description and
            // user name are filled in.
            ProfileSettingsItem newProfile = new("", "", "", ServerSelection.Prod);
            Profiles.Add(newProfile);
            SelectedProfile = newProfile;
            SaveCommand.NotifyCanExecuteChanged();
        }

        [RelayCommand(CanExecute = nameof(CanDeleteProfile))]
        private void DeleteProfile()
        {
            if (SelectedProfile == null) //should not happen
            {
                return;
            }

            int index = Profiles.IndexOf(SelectedProfile);
            Profiles.Remove(SelectedProfile);
            // Keeps the selection at the same position. Deleting index 2 of 4 selects the item now
            // at index 2. Deleting the last of 3 (index 2) selects index 1 of the remaining 2. An
            // emptied list selects null.
            SelectedProfile = Profiles.Count > 0 ? Profiles[Math.Min(index, Profiles.Count - 1)] : null;
            SaveCommand.NotifyCanExecuteChanged();
        }

        [RelayCommand(CanExecute = nameof(CanDuplicateProfile))]
        private void DuplicateProfile()
        {
            if (SelectedProfile == null) //should not happen
            {
                return;
            }

            ProfileSettingsItem source = SelectedProfile;
            // The copy is built new rather than cloned, and only description, user name, password
            // and server are taken from the source, so its id is not copied.
            ProfileSettingsItem copy = new("", "", "", ServerSelection.Prod);

            string trimmedDescription = source.Description.TrimEnd();
            string newDescription = GenerateCopyDescription(trimmedDescription);
            // The 50-character cap applies after numbering, so for a long base name the " (n)"
            // suffix may be cut off.
            if (newDescription.Length > 50)
            {
                newDescription = newDescription.Substring(0, 50);
            }

            copy.Description = newDescription;
            copy.UserName = source.UserName;
            copy.Password = source.Password;
            copy.ServerSelection = source.ServerSelection;

            Profiles.Add(copy);
            SelectedProfile = copy;
            SaveCommand.NotifyCanExecuteChanged();
        }

        [RelayCommand(CanExecute = nameof(CanSave))]
        private void Save()
        {
            SaveAsync();
        }
        private void SaveAsync()
        {
            if (SelectedProfile != null)
            {
                // Every item is written, not only the selected one, with null text fields stored
                // as empty strings.
                List<CommunicationProfile> updated = new(Profiles.Count);

                foreach (ProfileSettingsItem profile in Profiles)
                {
                    CommunicationProfile converted = new(profile.Id,
                            profile.Description ?? string.Empty,
                            profile.UserName ?? string.Empty,
                            profile.Password ?? string.Empty,
                            profile.ServerSelection.ToUrl());
                    updated.Add(converted);
                }

                m_profileManagerService.SaveAllProfiles(updated);
                // Applying by id comes after the full list is saved.
                m_profileManagerService.ApplyProfileById(SelectedProfile.Id);
            }

            // Closes with true even when nothing is selected and nothing was saved.
            View.Close(true);
        }

        [RelayCommand]
        private void Cancel()
        {
            View.Close(false);
        }
        private void LoadProfiles()
        {
            IEnumerable<CommunicationProfile> communicationProfiles = m_profileManagerService.GetAllProfiles();
            if (communicationProfiles is not null &&
                    communicationProfiles.Any())
            {
                // Runs only when the service returns at least one profile. Otherwise the list
                // stays as it was, which is empty at construction.
                Profiles.Clear();
                Profiles = new(communicationProfiles.Select(c => new ProfileSettingsItem(
                        c.Id, c.Description, c.Username, c.Password, c.ServerUrl.FromUrl())));

                CommunicationProfile lastProfile = m_profileManagerService.GetLastSavedProfile();
                if (lastProfile != null)
                {
                    // Yields null when the last saved profile's id is not in the list, which falls
                    // through to the first item below.
                    SelectedProfile = Profiles.FirstOrDefault(p => p.Id == lastProfile.Id);
                }

                if (SelectedProfile == null && Profiles.Count > 0)
                {
                    SelectedProfile = Profiles[0];
                }
            }
        }

        public static void ApplyProfileById(Guid profileId, IProfileManagerService profileManagerService)
        {
            profileManagerService.ApplyProfileById(profileId);
        }

        /// <summary>
        /// Builds a unique description: [Base] (1), [Base] (2), ...
        /// </summary>
        private string GenerateCopyDescription(string baseName)
        {
            string root = baseName;
            // An existing " (n)" suffix with a numeric n is stripped, so duplicating "Work (2)"
            // numbers from "Work" instead of giving "Work (2) (1)".
            int lp = root.LastIndexOf('(');
            if (lp >= 1 && root[lp - 1] == ' ' && root.EndsWith(')'))
            {
                if (int.TryParse(
                        root.Substring(lp + 1, root.Length - 1 - (lp + 1)),
                        out _))
                {
                    root = root.Substring(0, lp - 1);
                }
            }

            int counter = 1;
            // Example: with "Work (1)" and "Work (2)" present, counter stops at 3 and gives "Work
            // (3)". The match ignores case.
            while (Profiles.Any(i =>
                       i.Description.Equals(
                           $"{root} ({counter})",
                           StringComparison.OrdinalIgnoreCase)))
            {
                counter++;
            }

            return $"{root} ({counter})";
        }

        private void OnSelectedProfilePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SaveCommand.NotifyCanExecuteChanged();
        }

        public bool IsSelectedProfile => SelectedProfile != null;

        /// <summary>
        /// Moves the handler from the old item to the new one, so only edits to the current
        /// selection re-evaluate Save.
        /// </summary>
        partial void OnSelectedProfileChanging(ProfileSettingsItem oldValue, ProfileSettingsItem newValue)
        {
            if (oldValue != null)
                oldValue.PropertyChanged -= OnSelectedProfilePropertyChanged;
            if (newValue != null)
                newValue.PropertyChanged += OnSelectedProfilePropertyChanged;
        }

        /// <summary>
        /// Options for the server picker, pairing each ServerSelection value with its display
        /// label.
        /// </summary>
        public static IReadOnlyList<ValueDescription<ServerSelection>> ServerSelections { get; } = [
            ValueDescription.Create(ServerSelection.Prod, "Prod (app1)"),
            ValueDescription.Create(ServerSelection.Weekly, "Weekly (appt)"),
            ValueDescription.Create(ServerSelection.Daily, "Daily (apps)")
        ];
    }
}
