using ZallaRen.Settings2;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// Whether and where the update check runs; an empty custom address takes the server's update
    /// file.
    /// </summary>
    public sealed class AutomaticUpdateConfiguration : SettingsBase, IAutomaticUpdateConfiguration
    {
        [Setting("")]
        public string CustomUpdateAddress => (string)GetValue();

        [Setting(true)]
        public bool IsEnabled => GetValue<bool>();

        [Setting(false)]
        public bool NoUpdateOffer => GetValue<bool>();
    }
}
