using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Modules.TimeRangeStore
{
	/// <summary>
	/// Stored state of the time range dialogs: the host of the folder chosen last.
	/// </summary>
	public sealed class TimeRangeViewState : SettingsBase, ITimeRangeViewState
	{
		[Setting]
		public string SelectedDirectory
		{
			get => GetValue<string>();
			set => SetValue(value);
		}
	}
}
