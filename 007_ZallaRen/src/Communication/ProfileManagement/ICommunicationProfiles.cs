using System;
using System.Collections.Generic;

namespace ZallaRen.Communication.ProfileManagement
{
    /// <summary>
    /// The communication profiles kept in the settings, and the one that was chosen last.
    /// </summary>
    public interface ICommunicationProfiles
    {
        IEnumerable<CommunicationProfile> Profiles { get; set; }

        Guid LastSelectedProfileId { get; set; }
    }
}
