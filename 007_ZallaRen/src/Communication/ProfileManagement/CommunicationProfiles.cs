using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Settings2;

namespace ZallaRen.Communication.ProfileManagement
{
	/// <summary>
	/// The sign-in profiles that the user keeps (server, user name and password each) and the one
	/// last chosen; the profiles are stored through CommunicationProfileConverter.
	/// </summary>
	public sealed class CommunicationProfiles : SettingsBase, ICommunicationProfiles
	{
		[Setting]
		public IEnumerable<CommunicationProfile> Profiles
		{
			get => GetValue<IEnumerable<CommunicationProfile>>() ?? Array.Empty<CommunicationProfile>();
			set => SetValue(value?.ToArray());
		}

		[Setting]
		public Guid LastSelectedProfileId
		{
			get => GetValue<Guid?>() ?? Guid.Empty;
			set => SetValue(value);
		}
	}
}
