/*
 * Series provider settings view whose view model can be read and replaced.
 */
namespace ZallaRen.WpfClient.Modules.SeriesProviderSettings
{
    public interface ISeriesProviderSettingsView
	{
        SeriesProviderSettingsViewModel Model { get; set; }
	}
}
