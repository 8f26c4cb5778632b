/*
 * Stores the browser's layout choices (left pane width, selected browse tab and whether the
 * settings panel is expanded) through the auto-saving settings base. Each property reads its
 * stored value with GetValue, which the getter casts, and writes it with SetValue. The Setting
 * attribute on each property gives its default.
 */
using System.ComponentModel;
using System.Windows;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// Actual settings for this module.
    /// </summary>
    public class SelectSeriesBrowserSettings : AutoSaveSettingsViewModel, ISelectSeriesBrowserState, INotifyPropertyChanged
    {
        public SelectSeriesBrowserSettings( ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource ) : base( logger, errorSink, metadata, settingsSource, true )
        {
        }

        /// <summary>
        /// Default is the star-width text "6*", a weighted share of the available width.
        /// </summary>
        [Setting("6*")]
        public GridLength LeftWidth
        {
            // The cast throws if the stored value is not a GridLength.
            get => (GridLength)GetValue();
            set => SetValue( value );
        }

        /// <summary>
        /// Default 0 selects the first browse tab.
        /// </summary>
        [Setting( 0 )]
        public int SelectedBrowseTabIndex
        {
            get => (int)GetValue();
            set
            {
                SetValue( value );
                // Unlike the other two properties, this setter raises PropertyChanged itself after
                // storing the value.
                OnPropertyChanged( nameof( SelectedBrowseTabIndex ) );
            }
        }
        /// <summary>
        /// The settings panel starts expanded by default.
        /// </summary>
        [Setting( true )]
        public bool SettingsIsExpanded
        {
            get => (bool) GetValue();

            // basic set method
            set => SetValue( value );
        }
    }
}
