using System;
using System.Collections.Generic;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Activities
{
    /// <summary>
    /// The activity manager's state, saved automatically on change; each default in a Setting
    /// attribute is used when nothing is stored yet.
    /// </summary>
    public sealed class ActivityManagerSettings : AutoSaveSettingsViewModel, IActivityManagerState
    {
        public ActivityManagerSettings(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, errorSink, metadata, settingsSource, true)
        {
        }

        /// <summary>
        /// The recent-files list keeps this many entries (the MRU manager keeps 10 more in store).
        /// </summary>
        [Setting(20)]
        public int MaxRecentFiles
        {
            get => (int)GetValue();
            set => SetValue(value);
        }

        [Setting(false)]
        public bool PreferStartActivity
        {
            get => (bool)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// An empty string means no activity was saved yet.
        /// </summary>
        [Setting("")]
        public string CurrentActivity
        {
            get => (string)GetValue();
            set => SetValue(value);
        }

        [Setting("")]
        public string VisibleNonPrimaryActivity
        {
            get => (string)GetValue();
            set => SetValue(value);
        }

        [Setting]
        public IDictionary<Mri, DateTime> RecentlyUsedLocalFiles => (IDictionary<Mri, DateTime>)GetValue();

        [Setting]
        public IDictionary<Mri, DateTime> PinnedFiles => (IDictionary<Mri, DateTime>)GetValue();
    }
}
