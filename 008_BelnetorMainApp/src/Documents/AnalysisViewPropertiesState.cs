/*
 * Holds the persisted column widths of an analysis view as two string-keyed maps of doubles. Both
 * are read through GetValue of the auto-saving settings base, with NaN as the declared default.
 */
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents;

public class AnalysisViewPropertiesState : AutoSaveSettingsViewModel, IViewPropertiesState {
    public AnalysisViewPropertiesState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
        : base(logger, errorSink, metadata, settingsSource, true) {
    }

    [Setting(double.NaN)]
    public IDictionary<string, double> ColumnWidth => (IDictionary<string, double>)GetValue("ColumnWidth");

    /// <summary>
    /// Read the same way as ColumnWidth, but under its own key "ColumnWidth2".
    /// </summary>
    [Setting(double.NaN)]
    public IDictionary<string, double> ColumnWidth2 => (IDictionary<string, double>)GetValue("ColumnWidth2");
}
