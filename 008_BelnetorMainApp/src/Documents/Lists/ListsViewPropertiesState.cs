using System.Collections.Generic;
using ZallaRen.Common.Logging;
using ZallaRen.Common;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents.Lists
{
    /// <summary>
    /// Store common properties for List Window
    /// </summary>
    public class ListsViewPropertiesState : AutoSaveSettingsViewModel, IViewPropertiesState
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">Logger instance.</param>
        /// <param name="errorSink">Error sink.</param>
        /// <param name="metadata">Settings metadata.</param>
        /// <param name="settingsSource">Settings source.</param>
        public ListsViewPropertiesState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
            : base(logger, errorSink, metadata, settingsSource, true)
        {
        }

        /// <summary>
        /// Width of columns stored as fraction, so we can restore the widths if the user dragged them smaller than minimum to end up with zero, or if 
        /// the window is resized and they get squashed.
        /// </summary>
        [Setting(double.NaN)]
        public IDictionary<string, double> ColumnWidth => GetValue<IDictionary<string, double>>();

        /// <summary>
        /// Second set of fractional column widths, kept separately from ColumnWidth; NaN is the
        /// default for an unset column width.
        /// </summary>
        [Setting(double.NaN)]
        public IDictionary<string, double> ColumnWidth2 => GetValue<IDictionary<string, double>>();

        /// <summary>
        /// Star sizing string for the upper pane: "*" with the lower "3*" gives the upper pane a
        /// quarter of the height.
        /// </summary>
        [Setting("*")]
        public string HeightUpper
        {
            get => GetValue<string>();
            // Stored as a grid length string so a restored value can be applied as star sizing.
            set => SetValue(value);
        }

        /// <summary>
        /// Star sizing string for the lower pane; "3*" against "*" gives three quarters of the
        /// height.
        /// </summary>
        [Setting("3*")]
        public string HeightLower
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
    }
}
