namespace ZallaRen.WpfClient.Modules.SettingsDialog
{
	/// <summary>
	/// The settings dialog window; its pages stand in the "SettingsRegion".
	/// </summary>
	public interface ISettingsView : IWindowView
	{
		SettingsViewModel? Model { get; set; }
	}

	/// <summary>
	/// The settings dialog as its pages see it.
	/// </summary>
	public interface IAppSettingsHost
	{
		/// <summary>
		/// A container whose settings serve the edited, unsaved configuration; the caller disposes it.
		/// </summary>
		global::Unity.IUnityContainer CreateChildContainerBasedOnSettings();
	}

	/// <summary>
	/// A settings page that acts through the dialog (for example, signs in with the edited account).
	/// </summary>
	public interface IAppSettingsHostClient
	{
		void SetHost(IAppSettingsHost host);
	}
}
