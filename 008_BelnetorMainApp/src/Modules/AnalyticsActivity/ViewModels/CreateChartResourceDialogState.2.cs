/*
 * Keeps the Create Chart dialog's form state (tree pane sizes, chosen path and publish profile) as
 * settings on top of the inherited window-position configuration. Each settings-backed property
 * reads and writes through GetValue and SetValue. SelectedDirectory is not a setting itself: it
 * converts to and from SelectedPath, so only the path string is stored.
 */
using ZallaRen.Common;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.PublishedAsset;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    /// <summary>
    /// Persisted form state for the Create Chart dialog.
    /// </summary>
    public class CreateChartResourceDialogState : WindowPositionConfiguration
    {
        [Setting("180")]
        public string TreeWidth
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        [Setting("*")]
        public string TreeHeightUpper
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        [Setting("*")]
        public string TreeHeightLower
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        [Setting]
        public string SelectedPath
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        [Setting]
        public PublishProfileSetting SelectedProfile
        {
            get { return GetValue<PublishProfileSetting>(); }
            set { SetValue(value); }
        }

        public Mri SelectedDirectory
        {
            // A null path gives a null directory, and assigning null clears the path; otherwise
            // the value round-trips through the Mri's string form.
            get { return SelectedPath != null ? new Mri(SelectedPath) : null; }
            set { SelectedPath = value?.ToString(); }
        }
    }
}
