/*
 * Holds the Overview dialog's persisted layout settings: the left pane width, defaulting to a 6*
 * star width, and whether the settings section is expanded, defaulting to true. Both are read and
 * written through the base class's GetValue and SetValue, and Save blocks until the base class's
 * asynchronous save completes.
 */
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Settings;
using System.Windows;

namespace Belnetor.Excel.Modules.Overview
{
    public sealed class OverviewBrowserState : SettingsViewModel, IOverviewBrowserState
    {
        public OverviewBrowserState(ILogger logger, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, metadata, settingsSource, true)
        {
        }

        public void Save()
        {
            // Wait until the value is saved.
            SaveCore().Wait();
        }        

        [Setting("6*")]
        public GridLength LeftWidth
        {
            get { return (GridLength)GetValue(); }
            set { SetValue(value); }
        }

        [Setting(true)]
        public bool SettingsIsExpanded
        {
            get { return (bool)GetValue(); }
            set { SetValue(value); }
        }

    }
}
