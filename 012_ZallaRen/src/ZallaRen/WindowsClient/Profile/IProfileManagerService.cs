using System;
using System.Collections.Generic;
using ZallaRen.Communication.ProfileManagement;

namespace ZallaRen.WindowsClient.Profile
{
    /// <summary>
    /// Keeps the user's communication profiles (user name, password and server) in the settings and
    /// applies one of them to the connector.
    /// </summary>
    public interface IProfileManagerService
    {
        CommunicationProfile GetLastSavedProfile();

        CommunicationProfile GetProfileById(Guid profileId);

        void AddProfile(CommunicationProfile profile);

        void UpdateProfile(Guid profileId, CommunicationProfile profile);

        void SetLastSelectedProfileId(Guid profileId);

        uint GetProfilesCount();

        IEnumerable<CommunicationProfile> GetAllProfiles();

        void DeleteProfile(Guid profileId);

        void DuplicateProfile(Guid profileId);

        void SaveAllProfiles(List<CommunicationProfile> profiles);

        void ApplyProfileById(Guid profileId);

        void ApplyProfile(CommunicationProfile profile);
    }
}
