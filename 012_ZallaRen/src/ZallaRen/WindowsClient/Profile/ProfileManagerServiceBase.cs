/*
 * Manages the list of communication profiles kept in the settings repository and applies a chosen
 * profile to the connector settings. Every public method loads the profile configuration afresh,
 * changes a copy of its list and saves it back, blocking on the repository's asynchronous Load and
 * Save, so no state is held between calls beyond the two injected services. Adding, updating,
 * deleting and duplicating also move LastSelectedProfileId, which GetLastSavedProfile reads back.
 * Applying a profile writes the account-profile, connector and communication-state settings in
 * turn, records the profile as last selected, and then resets the client if its initialization has
 * completed.
 */
using ZallaRen.Communication;
using ZallaRen.Communication.ProfileManagement;
using ZallaRen.Settings2;
using System;
using System.Collections.Generic;
using System.Linq;
using IResetManager = ZallaRen.IResetManager;

namespace ZallaRen
{
        namespace WindowsClient
        {
            namespace Profile
            {

                public abstract class ProfileManagerServiceBase : IProfileManagerService
                {
                    private readonly ISettingsRepository m_settingsRepository;
                    private readonly IResetManager m_resetManager;

                    protected ProfileManagerServiceBase(ISettingsRepository settingsRepository, IResetManager resetManager)
                    {
                        // Only the repository is checked for null; the reset manager is stored as
                        // given and is first used at the end of UpdateConnectorConfiguration.
                        m_settingsRepository = settingsRepository ?? throw new ArgumentNullException(nameof(settingsRepository));
                        m_resetManager = resetManager;
                    }

                    #region IProfileManagerService Implementation

                    public CommunicationProfile GetLastSavedProfile()
                    {
                        // Guid.Empty marks that no profile is selected, which DeleteProfile stores
                        // when the last profile is removed.
                        var lastSelectedId = LoadCommunicationProfiles().LastSelectedProfileId;
                        if (lastSelectedId == Guid.Empty)
                        {
                            return null;
                        }
                        // This loads the configuration a second time and returns null if the
                        // stored id no longer matches any profile, as can happen after
                        // SaveAllProfiles.
                        return GetProfileById(lastSelectedId);
                    }

                    public CommunicationProfile GetProfileById(Guid profileId)
                    {
                        var profileConfig = LoadCommunicationProfiles();
                        // A null Profiles list is read as empty, and with duplicate ids the first
                        // match wins.
                        var profiles = profileConfig.Profiles?.ToList() ?? new List<CommunicationProfile>();
                        return profiles.FirstOrDefault(p => p.Id == profileId);
                    }

                    public void AddProfile(CommunicationProfile profile)
                    {
                        var profileConfig = LoadCommunicationProfiles();
                        var profiles = profileConfig.Profiles?.ToList() ?? new List<CommunicationProfile>();
                        // The id is not checked against existing profiles. A null profile is added
                        // here but then throws at profile.Id before anything is saved.
                        profiles.Add(profile);

                        // The added profile becomes the selected one, so a profile made by
                        // DuplicateProfile is selected as well.
                        profileConfig.LastSelectedProfileId = profile.Id;
                        profileConfig.Profiles = profiles;

                        m_settingsRepository.Save(profileConfig).Wait();
                    }

                    public void UpdateProfile(Guid profileId, CommunicationProfile profile)
                    {
                        var profileConfig = LoadCommunicationProfiles();
                        var profiles = profileConfig.Profiles?.ToList() ?? new List<CommunicationProfile>();

                        var index = profiles.FindIndex(p => p.Id == profileId);
                        // An unknown id leaves the settings untouched and nothing is saved.
                        if (index < 0)
                        {
                            return;
                        }

                        profiles[index] = profile;

                        // The selection takes the id of the new profile object, which differs from
                        // profileId if the caller gave the replacement another id.
                        profileConfig.LastSelectedProfileId = profile.Id;
                        profileConfig.Profiles = profiles;

                        m_settingsRepository.Save(profileConfig).Wait();
                    }

                    public void SetLastSelectedProfileId(Guid profileId)
                    {
                        var profileConfig = LoadCommunicationProfiles();

                        // The lookup reloads the configuration separately; the copy loaded above
                        // is the one saved.
                        var profile = GetProfileById(profileId);
                        if (profile == null)
                        {
                            return;
                        }

                        profileConfig.LastSelectedProfileId = profileId;
                        m_settingsRepository.Save(profileConfig).Wait();
                    }

                    public uint GetProfilesCount()
                    {
                        var profileConfig = LoadCommunicationProfiles();
                        var profiles = profileConfig.Profiles?.ToList() ?? new List<CommunicationProfile>();
                        // A null list counts as zero profiles.
                        return (uint)profiles.Count;
                    }

                    public IEnumerable<CommunicationProfile> GetAllProfiles()
                    {
                        var profileConfig = LoadCommunicationProfiles();
                        // Unlike the other readers, this returns the stored sequence as it is, so
                        // it can be null.
                        return profileConfig.Profiles;
                    }

                    public void DeleteProfile(Guid profileId)
                    {
                        var profileConfig = LoadCommunicationProfiles();
                        var profiles = profileConfig.Profiles?.ToList() ?? new List<CommunicationProfile>();

                        var index = profiles.FindIndex(p => p.Id == profileId);
                        if (index < 0)
                        {
                            return;
                        }

                        // Only the first profile with this id is removed.
                        profiles.RemoveAt(index);

                        if (profileConfig.LastSelectedProfileId == profileId)
                        {
                            // A deleted selection falls back to the first remaining profile.
                            // Example: with profiles A, B, C and B selected, deleting B selects A,
                            // deleting C keeps B, and deleting the only profile stores Guid.Empty.
                            profileConfig.LastSelectedProfileId = profiles.Count > 0 ? profiles[0].Id : Guid.Empty;
                        }

                        profileConfig.Profiles = profiles;

                        m_settingsRepository.Save(profileConfig).Wait();
                    }

                    public void DuplicateProfile(Guid profileId)
                    {
                        var profileConfig = LoadCommunicationProfiles();
                        var profiles = profileConfig.Profiles?.ToList() ?? new List<CommunicationProfile>();

                        var existingProfile = profiles.FirstOrDefault(p => p.Id == profileId);
                        if (existingProfile == null)
                        {
                            return;
                        }

                        // The copy keeps the user name, password and server URL and gets " (Copy)"
                        // appended, so "Office" becomes "Office (Copy)"; a null description gives
                        // " (Copy)".
                        var duplicatedProfile = new CommunicationProfile(
                            existingProfile.Description + " (Copy)",
                            existingProfile.Username,
                            existingProfile.Password,
                            existingProfile.ServerUrl);

                        // AddProfile reloads the configuration, appends the copy and makes it the
                        // selected profile.
                        AddProfile(duplicatedProfile);
                    }

                    public void SaveAllProfiles(List<CommunicationProfile> profiles)
                    {
                        var profileConfig = LoadCommunicationProfiles();
                        // The whole list is replaced and LastSelectedProfileId is left as it was,
                        // even if it no longer names a profile in the new list.
                        profileConfig.Profiles = profiles;
                        m_settingsRepository.Save(profileConfig).Wait();
                    }

                    public void ApplyProfileById(Guid profileId)
                    {
                        var profile = GetProfileById(profileId);
                        // An unknown id does nothing.
                        if (profile == null)
                        {
                            return;
                        }

                        ApplyProfile(profile);
                    }

                    #endregion IProfileManagerService Implementation

                    #region Private Methods

                    public void ApplyProfile(CommunicationProfile profile)
                    {
                        // FromUrl maps any URL other than the Weekly and Daily constants to Prod,
                        // and UpdateConnectorConfiguration turns the selection back with ToUrl, so
                        // the stored server is always one of the three constants; a profile URL
                        // with a trailing slash is stored without it.
                        var selectedServer = profile.ServerUrl.FromUrl();
                        UpdateConnectorConfiguration(profile.Id, profile.Username, profile.Password, selectedServer);
                    }

                    private ICommunicationProfiles LoadCommunicationProfiles()
                    {
                        // Blocks on the repository task; an exception from it surfaces wrapped in
                        // an AggregateException.
                        return m_settingsRepository.Load<ICommunicationProfiles>().Result;
                    }

                    private void UpdateConnectorConfiguration(Guid profileId, string username, string password, ServerSelection selectedServer)
                    {
                        // Profile management must always be enabled for this approach to work.
                        var accountProfiles = m_settingsRepository.Load<IEditableAccountProfileConfiguration>().Result;
                        // Profile number 0 with profiles enabled is saved before the connector
                        // settings are touched.
                        accountProfiles.ProfileNumber = 0;
                        accountProfiles.IsProfilesEnabled = true;
                        m_settingsRepository.Save(accountProfiles).Wait();

                        var connectorConfig = m_settingsRepository.Load<IEditableConnectorConfiguration>().Result;
                        connectorConfig.UserName = username;
                        connectorConfig.Password = password;
                        connectorConfig.DefaultServer = selectedServer.ToUrl();
                        m_settingsRepository.Save(connectorConfig).Wait();

                        // Reset the cached server state for the newly selected server.
                        var commState = m_settingsRepository.Load<ICommunicationState>().Result;
                        // The preferred server follows the new default, while the cached server
                        // list and certificate thumbnail are cleared so nothing from the previous
                        // server carries over.
                        commState.PreferredServer = connectorConfig.DefaultServer;
                        commState.ServerList = Array.Empty<string>();
                        commState.LastCertificateThumbnail = string.Empty;
                        m_settingsRepository.Save(commState).Wait();

                        var profileConfig = LoadCommunicationProfiles();
                        profileConfig.LastSelectedProfileId = profileId;

                        // Each Save is separate, so if a later one throws, the settings saved
                        // before it stay changed.
                        m_settingsRepository.Save(profileConfig).Wait();

                        // The reset runs only after all four saves and is skipped until
                        // initialization has completed.
                        if (m_resetManager.IsInitializationCompleted)
                        {
                            m_resetManager.Reset(true, true, null);
                        }
                    }

                    #endregion

                }// ProfileManagerServiceBase

            }// Profile
        }// WindowsClient

} // ZallaRen
