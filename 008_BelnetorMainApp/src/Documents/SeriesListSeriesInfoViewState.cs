/*
 * Holds column widths and column state for a series list view as read-only properties, each read
 * through the inherited GetValue and cast to its nullable collection type.
 */
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents;

public sealed class SeriesListSeriesInfoViewState : AutoSaveSettingsViewModel, ISeriesListSeriesInfoViewState
{
    public SeriesListSeriesInfoViewState(ILogger logger, IErrorSink errorSink, ISettingsMetadata metadata, ISettingsSource settingsSource)
        : base(logger, errorSink, metadata, settingsSource)
    {
    }

    [Setting(double.NaN)]
    public IDictionary<string, double>? ColumnWidth
    {
        // The cast result may be null, so callers must check it before reading widths.
        get { return (IDictionary<string, double>?)GetValue(); }
    }

    [Setting]
    public IList<string>? ColumnState
    {
        get { return (IList<string>?)GetValue(); }
    }
}
