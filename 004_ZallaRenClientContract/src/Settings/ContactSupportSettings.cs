using System.Text.Json.Serialization;

namespace ZallaRen.ClientContract.Settings;

/// <summary>
/// Support contact settings.
/// </summary>
/// <param name="Email"></param>
public sealed record ContactSupportSettings(string Email) : ClientContractSettings()
{
	/// <summary>
	/// Settings key.
	/// </summary>
	public static string Key => "ContactSupport";
}
