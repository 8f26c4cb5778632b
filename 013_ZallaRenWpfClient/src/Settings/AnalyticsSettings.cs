using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Settings
{
	/// <summary>
	/// Whether the analytics documents warn about their charts, until the user turns it off.
	/// </summary>
	public sealed class AnalyticsSettings : SettingsBase, IAnalyticsSettings
	{
		[Setting(true)]
		public bool ChartWarningEnabled
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}
	}
}
