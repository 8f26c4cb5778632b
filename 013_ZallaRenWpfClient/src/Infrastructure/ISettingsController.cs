using ZallaRen.WpfClient;

namespace ZallaRen.WpfClient.Infrastructure
{
	/// <summary>
	/// Shows the settings dialog modally; the result is true when the settings were saved.
	/// </summary>
	public interface ISettingsController
	{
		bool? ShowSettings();

		/// <summary>
		/// Shows the dialog on an edited configuration, with the pages that cannot save it active.
		/// </summary>
		bool? ShowSettings(SavableContext context);
	}
}
