/*
 * Persisted start page settings, read and written by property name through GetValue and SetValue,
 * with defaults taken from each Setting attribute. It also serves as the INotificationListState,
 * which the module resolves to this same instance.
 */
using System.Collections.Generic;
using System.Windows;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.EventSubscriptions.ViewModels;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.StartPageActivity.ViewModels
{
    /// <summary>
    /// Settings saved through the settings source.
    /// </summary>
    public class StartPageState : AutoSaveSettingsViewModel, INotificationListState
    {
        public StartPageState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(
            logger,
            errorSink,
            metadata,
            settingsSource)
        {
        }

        /// <summary>
        /// The GetValue result is cast directly, so the stored value must be a GridLength.
        /// </summary>
        [Setting("*")]
        public GridLength MainSplitter
        {
            get => (GridLength)GetValue(nameof(MainSplitter));
            set => SetValue(value, nameof(MainSplitter));
        }

        [Setting("*")]
        public GridLength LeftSplitter
        {
            get => (GridLength)GetValue(nameof(LeftSplitter));
            set => SetValue(value, nameof(LeftSplitter));
        }

        /// <summary>
        /// Get-only, so callers edit the returned dictionary in place instead of assigning a new
        /// one.
        /// </summary>
        [Setting(UseDefault = false)]
        public IDictionary<string, bool> NotificationFilter => (IDictionary<string, bool>)GetValue(nameof(NotificationFilter));

        [Setting(true)]
        public bool ShowAddonDatabaseInfo
        {
            get => (bool)GetValue(nameof(ShowAddonDatabaseInfo));
            set => SetValue(value, nameof(ShowAddonDatabaseInfo));
        }

        /// <summary>
        /// AddonDatabaseList keeps the filter values "1" and "2" here with their checked state. It
        /// clears and refills this dictionary on every menu change.
        /// </summary>
        [Setting(UseDefault = false)]
        public IDictionary<string, bool> AddonDatabaseFilterSelection =>
            (IDictionary<string, bool>)GetValue(nameof(AddonDatabaseFilterSelection));
    }
}
