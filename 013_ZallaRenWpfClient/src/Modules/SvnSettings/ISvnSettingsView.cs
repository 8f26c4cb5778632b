/*
 * Gives a view a settable SvnSettingsViewModel as its Model.
 */
namespace ZallaRen.WpfClient.Modules.SvnSettings {
    public interface ISvnSettingsView {
        SvnSettingsViewModel Model { get; set; }
    }
}
