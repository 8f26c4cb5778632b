/*
 * Auto-saving settings that hold the browse activity's layout state. Each property reads and
 * writes its value through the base class, keyed by the property's own name, and the Setting
 * attribute supplies the default value.
 */
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;

namespace Belnetor.MainApp.Modules.BrowseActivity
{
    public sealed class BrowseActivitySettings : ZallaRen.WpfClient.ViewModels.AutoSaveSettingsViewModel, IBrowseActivityState
    {
        public BrowseActivitySettings(
            ILogger logger,
            IErrorSink errorSink,
            ISettingsMetadata metadata,
            ISettingsSource settingsSource)
            : base(logger, errorSink, metadata, settingsSource, true)
        {
        }

        [Setting(500)]
        public double SplitterPosition
        {
            get => (double)GetValue(nameof(SplitterPosition));

            set => SetValue(value, nameof(SplitterPosition));
        }

        [Setting(true)]
        public bool ShowBrowseTree
        {
            get => (bool)GetValue(nameof(ShowBrowseTree));

            set => SetValue(value, nameof(ShowBrowseTree));
        }

        /// <summary>
        /// This holds the view name of the last active browser tab. The empty default means no tab
        /// is activated when the module starts up.
        /// </summary>
        [Setting("")]
        public string ActiveTree
        {
            get => (string)GetValue(nameof(ActiveTree));

            set => SetValue(value, nameof(ActiveTree));
        }
    }
}
