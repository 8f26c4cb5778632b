/*
 * Keeps the last selected location as a value on a settings-backed view model, and lets callers
 * write it back synchronously through Save instead of awaiting the base class's save.
 */
namespace Belnetor.EViews.Modules.SeriesUploader
{
    using ZallaRen.Common.Logging;
    using ZallaRen.Settings2;
    using ZallaRen.WpfClient.Settings;

    public sealed class AdditionalDataRequiredState : SettingsViewModel, IAdditionalDataRequiredState
    {
        public AdditionalDataRequiredState(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, metadata, settingsSource, true)
        {
        }

        [Setting("")]
        public string LastSelectedLocation
        {
            get { return this.GetValue<string>(); }
            set { this.SetValue(value); }
        }

        public void Save()
        {
            // Wait blocks the calling thread until the base save finishes, so Save returns only
            // after it.
            this.SaveCore().Wait();
        }
    }
}
