/*
 * Stores the layout of the select series dialog's search pane as settings. These cover column
 * widths and order, group expansion, the tree height, the filter pane's visibility and width, and
 * a version number, each read and written through the auto-saving settings base.
 */
using System.Collections.Generic;
using System.Windows;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// The layout of the select series dialog's search pane (columns, groups, filters), kept in the
    /// application's registry key.
    /// </summary>
    public sealed class SearchViewState : AutoSaveSettingsViewModel, ISearchActivityViewState
    {
        public SearchViewState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, errorSink, metadata, settingsSource, true)
        {
        }

        /// <summary>
        /// The three collection settings have only getters, so they are changed in place. The value
        /// in each Setting attribute is the default handed to the settings base, which is NaN here
        /// for widths.
        /// </summary>
        [Setting(double.NaN)]
        public IDictionary<string, double> ColumnWidth => (IDictionary<string, double>)GetValue();

        [Setting]
        public IList<string> ColumnState => (IList<string>)GetValue();

        [Setting(true)]
        public IDictionary<string, bool> GroupState => (IDictionary<string, bool>)GetValue();

        [Setting(0)]
        public int Version
        {
            get => (int)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// The default is the string "*", WPF's star size for a GridLength.
        /// </summary>
        [Setting("*")]
        public GridLength TreeHeight
        {
            get => (GridLength)GetValue();
            set => SetValue(value);
        }

        [Setting(true)]
        public bool ShowFacetingOptions
        {
            get => (bool)GetValue();
            set => SetValue(value);
        }

        [Setting(250d)]
        public double FilterWidth
        {
            get => (double)GetValue();
            set => SetValue(value);
        }
    }
}
