/*
 * Stores the search activity view's layout settings: column widths and state, group expansion,
 * tree height, facet panel visibility, filter width and a version number. Each property is read
 * through GetValue or written through SetValue of AutoSaveSettingsViewModel, and its Setting
 * attribute gives the default. The collection properties have no setter and are changed in place.
 */
using System.Collections.Generic;
using System.Windows;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Common;
using ZallaRen.Common.Logging;

namespace Belnetor.MainApp.Documents
{
    public class SearchActivityViewState : AutoSaveSettingsViewModel, ISearchActivityViewState, ZallaRen.WpfClient.Modules.SearchFiltering.ISearchActivityViewState
    {
        public SearchActivityViewState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, errorSink, metadata, settingsSource, true)
        { }

        /// <summary>
        /// The NaN default is attached to a dictionary of widths keyed by string.
        /// </summary>
        [Setting(double.NaN)]
        public IDictionary<string, double> ColumnWidth => (IDictionary<string, double>)GetValue();

        [Setting]
        public IList<string> ColumnState => (IList<string>)GetValue();

        /// <summary>
        /// EntityGroupViewModel reads and writes this dictionary by group id to keep each group's
        /// expansion.
        /// </summary>
        [Setting(true)]
        public IDictionary<string, bool> GroupState => (IDictionary<string, bool>)GetValue();

        [Setting(0)]
        public int Version
        {
            get => (int)GetValue();
            set => SetValue(value);
        }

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
