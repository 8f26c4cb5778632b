using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.AutoRecovery
{
	/// <summary>
	/// Where an activity keeps its auto-recovery files (registered per activity, under its name).
	/// </summary>
	public interface IAutoRecoverySettings
	{
		string Path { get; }
	}

	public sealed class AutoRecoverySettings : SettingsBase, IAutoRecoverySettings
	{
		[Setting("${LocalApplicationData}\\Quanovel Financial\\AutoRecovery")]
		public string Path
		{
			get => GetValue<string>();
			set => SetValue(value);
		}
	}

	/// <summary>
	/// Whether documents are recovered at all, and whether closing the application keeps the open
	/// documents for the next start without asking.
	/// </summary>
	public interface IAutoRecoveryGlobalSettings
	{
		bool Enabled { get; set; }

		bool AlwaysCloseAndRemember { get; set; }
	}

	public sealed class AutoRecoveryGlobalSettings : SettingsBase, IAutoRecoveryGlobalSettings
	{
		[Setting(true)]
		public bool Enabled
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		[Setting(false)]
		public bool AlwaysCloseAndRemember
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}
	}
}
