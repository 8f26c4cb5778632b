using ZallaRen.Common;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.StyleSheet
{
	/// <summary>
	/// The style sheet applied to new charts: the user's own choice, else the one the system sets
	/// (a fixed value of the machine's settings).
	/// </summary>
	public interface IStyleSheetRepositorySettings
	{
		Mri DefaultStyleSheet { get; set; }

		Mri SystemDefaultStyleSheet { get; }
	}

	public sealed class StyleSheetRepositorySettings : SettingsBase, IStyleSheetRepositorySettings
	{
		[Setting(UseDefault = false)]
		public Mri DefaultStyleSheet
		{
			get => GetValue<Mri>();
			set => SetValue(value);
		}

		[Setting(UseDefault = false)]
		public Mri SystemDefaultStyleSheet
		{
			get => GetValue<Mri>();
			set => SetValue(value);
		}
	}
}
