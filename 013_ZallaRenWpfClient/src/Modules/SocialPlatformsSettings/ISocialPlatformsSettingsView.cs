/*
 * Social platforms settings view whose view model can be read and replaced.
 */
namespace ZallaRen.WpfClient.Modules.SocialPlatformsSettings
{
    public interface ISocialPlatformsSettingsView
	{
        SocialPlatformsSettingsViewModel Model { get; set; }
    }
}
