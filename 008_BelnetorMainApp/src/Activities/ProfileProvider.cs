/*
 * Builds two lists for profile selection from settings: four fixed connector profiles, labelled
 * with user name and default server or as unset, and the user communication profiles, labelled by
 * description and server. The constructor registers the connector settings before loading either
 * list, and a configuration reload event rebuilds both. LastSelectedProfileIndex keeps each user
 * profile's IsSelected flag in step with the chosen index.
 */
using System.Collections.Generic;
using System.Linq;
using ZallaRen;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.ProfileManagement;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.ProfileManagement;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Belnetor.MainApp.Activities;

public sealed partial class ProfileProvider : ObservableObject
{
	/// <summary>
	/// The position of each key gives both its ProfileId and its registry path suffix.
	/// </summary>
	private static readonly string[] ProfileKeys = { "Profile0", "Profile1", "Profile2", "Profile3" };

	private readonly ISettingsRepository m_settingsRepository;

    private readonly IResolver m_resolver;

    private readonly IResetManager m_resetManager;

	[ObservableProperty]
	private IEnumerable<Profile> m_profiles = Array.Empty<Profile>();

	/// <summary>
	/// Setting UserProfiles also raises a change notification for HasUserProfiles.
	/// </summary>
	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(HasUserProfiles))]
	private IEnumerable<UserProfile> m_userProfiles = Array.Empty<UserProfile>();

    /// <summary>
    /// -1 means no user profile is selected; profile indexes start at 0.
    /// </summary>
    private int m_selectedUserProfileIndex = -1;

    public ProfileProvider(ISettingsRepository settingsRepository, IResetManager resetManager, IResolver resolver)
	{
        resetManager.ReloadConfiguration += (o, e) =>
        {
            this.Load();
            this.LoadUserProfiles();
        };
        this.m_settingsRepository = settingsRepository;
        this.m_resolver = resolver;
        this.m_resetManager = resetManager;

		ProfileKeys.ForEachWithIndex((profileKey, idx) =>
		{
			// Index 0 uses "Communication\Connector" and the others append the index, e.g. idx 2
			// gives "Communication\Connector2".
			settingsRepository.RegisterRegistrySetting<IConnectorConfiguration, ConnectorConfiguration>(
				profileKey, false, (@"Communication\Connector" + (idx == 0 ? string.Empty : idx)));

		});

		this.Load();
		this.LoadUserProfiles();
	}

	private void Load()
	{
		// Select is deferred, so the blocking setting reads run each time Profiles is enumerated.
		// An empty user name gives e.g. "Profile2 - Unset" with id 2.
		this.Profiles = ProfileKeys.Select((profileKey, idx) =>
		{
			var connector = this.m_settingsRepository.Load<IConnectorConfiguration>(profileKey).Result;
			if (connector.UserName.IsNullOrEmpty())
			{
				return new Profile($"{profileKey} - Unset", ProfileId.Create(idx));
			}

			return new Profile($"{profileKey}: {connector.UserName} {connector.DefaultServer}", ProfileId.Create(idx));
		});
	}

    private void LoadUserProfiles()
    {
        var profiles = this.m_settingsRepository.Load<ICommunicationProfiles>().Result;

        // A null profile list yields an empty UserProfiles.
        var profileList = profiles.Profiles ?? new List<CommunicationProfile>();
        var list = new List<UserProfile>(profileList.Count());

        for (int i = 0; i < profileList.Count(); i++)
        {
            var profile = profileList.ElementAt(i);
            // Without a description the label counts from one, e.g. i = 0 gives "Profile 1".
            var displayName = !string.IsNullOrEmpty(profile.Description) ? profile.Description : $"Profile {i + 1}";
            string serverName = ServerSelectionHelper.ToDisplayName(ServerSelectionHelper.FromUrl(profile.ServerUrl));
            string uiString = $"{displayName} : {serverName}";
            list.Add(new UserProfile(profile.Id, uiString, i));

            if (profile.Id == profiles.LastSelectedProfileId)
            {
                list[i].IsSelected = true;
            }
        }

        this.UserProfiles = list;
    }

    public static bool CanManageProfiles => false;

    /// <summary>
    /// CanManageProfiles is always false, so this is false whatever the list holds.
    /// </summary>
    public bool HasUserProfiles => this.UserProfiles.Any() && CanManageProfiles;

    public int LastSelectedProfileIndex
    {
        get => this.m_selectedUserProfileIndex;
        set
        {
            if (this.m_selectedUserProfileIndex == value)
            {
                return;
            }

            // Only the profile whose Index matches is flagged; -1 clears every flag.
            foreach (var userProfile in this.UserProfiles)
            {
                userProfile.IsSelected = userProfile.Index == value;
            }

            this.SetProperty(ref this.m_selectedUserProfileIndex, value);
        }
    }
}
