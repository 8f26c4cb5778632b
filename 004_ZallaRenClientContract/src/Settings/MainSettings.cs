using System.Text.Json.Serialization;

namespace ZallaRen.ClientContract.Settings;

/// <summary>
/// Settings for the main view.
/// </summary>
/// <param name="ShowWelcomeBanner"></param>
public sealed record MainSettings(bool ShowWelcomeBanner) : ClientContractSettings
{
	/// <summary>
	/// Settings key.
	/// </summary>
	public static string Key => "Main";
}
