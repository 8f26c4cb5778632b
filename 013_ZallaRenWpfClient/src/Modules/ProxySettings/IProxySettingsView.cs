/*
 * A proxy settings view whose ProxySettingsViewModel can be read and replaced.
 */
namespace ZallaRen.WpfClient.Modules.ProxySettings
{
    public interface IProxySettingsView
	{
        ProxySettingsViewModel Model { get; set; }
	}
}
