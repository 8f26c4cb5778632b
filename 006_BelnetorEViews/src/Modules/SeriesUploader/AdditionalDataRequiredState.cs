/*
 * Settings view model that stores the last selected location in the base class's setting store.
 * Save blocks the calling thread until the base class's asynchronous save has finished.
 */
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Settings;

namespace Belnetor.EViews.Modules.SeriesUploader
{
    public sealed class AdditionalDataRequiredState : SettingsViewModel, IAdditionalDataRequiredState
    {
        public AdditionalDataRequiredState(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, metadata, settingsSource, true)
        {
        }

        [Setting("")]
        public string LastSelectedLocation
        {
            get => (string)GetValue(nameof(LastSelectedLocation))!;
            set => SetValue(value, nameof(LastSelectedLocation));
        }

        public void Save()
        {
            SaveCore().Wait();
        }
    }
}
