using ZallaRen.Settings2;

namespace ZallaRen.Communication
{
	/// <summary>
	/// Which of the connector profiles the client signs in with, and whether the user may switch
	/// between profiles.
	/// </summary>
	public sealed class AccountProfileConfiguration : SettingsBase, IAccountProfileConfiguration, IEditableAccountProfileConfiguration
	{
		[Setting(0)]
		public int ProfileNumber
		{
			get => GetValue<int>();
			set => SetValue(value);
		}

		[Setting(false)]
		public bool IsProfilesEnabled
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}
	}
}
