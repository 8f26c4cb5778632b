using System.Text.Json.Serialization;

namespace ZallaRen.ClientContract.Settings;

/// <summary>
/// Settings for the onboarding process.
/// </summary>
/// <param name="HasCompleted"></param>
public sealed record OnboardingSettings(bool HasCompleted) : ClientContractSettings
{
	/// <summary>
	/// Settings key.
	/// </summary>
	public static string Key => "Onboarding";
}
