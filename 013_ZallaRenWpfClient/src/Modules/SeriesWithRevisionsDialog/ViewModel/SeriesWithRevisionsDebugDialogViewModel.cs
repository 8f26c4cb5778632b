/*
 * Loads the series named in SeriesNames with their revisions and turns each one into lines of
 * Revisions. A series gives an error line, a "no revisions" line, or one line per vintage. The
 * constructor makes itself the view's model. Initialize fills in the names and starts the load
 * command at once. All loads are requested together but awaited in turn, so the lines follow the
 * order of the names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SeriesWithRevisionsDialog.ViewModel;

/// <summary>
/// The revision history of series, for checking what the server holds: the names typed (one per
/// line or separated by commas) are loaded with their revisions, and each vintage is listed with
/// its time, description and number of observations.
/// </summary>
public sealed class SeriesWithRevisionsDebugDialogViewModel : WindowViewModelBase<IDialogView<SeriesWithRevisionsDebugDialogViewModel>>
{
    private readonly ISeriesWithRevisionsCatalog m_catalog;
    private readonly IErrorSink m_errorSink;
    private string m_seriesNames = string.Empty;

    public SeriesWithRevisionsDebugDialogViewModel(IDialogView<SeriesWithRevisionsDebugDialogViewModel> view, ISeriesWithRevisionsCatalog catalog, IShowHelpTopic showHelp, IErrorSink errorSink)
        : base(view, nameof(SeriesWithRevisionsDebugDialogViewModel), showHelp, WellKnownHelpTopics.SeriesWithRevisionsDebugDialog)
    {
        m_catalog = catalog;
        m_errorSink = errorSink;
        // Setting the view's model here gives the view's bindings their DataContext.
        view.Model = this;
        LoadCommand = new AsyncRelayCommand(Load);
    }

    public string SeriesNames
    {
        get => m_seriesNames;
        set => UpdateProperty(ref m_seriesNames, value);
    }

    /// <summary>
    /// One line per vintage of each loaded series.
    /// </summary>
    public ObservableCollection<string> Revisions { get; } = new();

    public ICommand LoadCommand { get; }

    public void Initialize(IEnumerable<string> primaryNames)
    {
        SeriesNames = string.Join(Environment.NewLine, primaryNames);
        // Executing an AsyncRelayCommand starts Load without awaiting it, so Initialize returns
        // before loading ends. Load reports its own failures.
        LoadCommand.Execute(null);
    }

    private async Task Load()
    {
        Revisions.Clear();
        // Example: "A, B\r\nC" gives A, B and C; TrimEntries drops the space before B and
        // RemoveEmptyEntries drops the empty piece between \r and \n.
        var names = SeriesNames.Split(new[] { '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var requests = names.Select(n => new ItemRequest(new ItemIdentifier(n))).ToList();
        try
        {
            // ToList starts every load at once. Each task is matched to names[i] by its position
            // in the request list.
            var loads = m_catalog.LoadSeriesAsync(requests, CalculationContext.RootInstance, CancellationToken.None).ToList();
            for (int i = 0; i < loads.Count; i++)
            {
                // ConfigureAwait(true) resumes on the calling thread, which Revisions needs
                // because the list is bound to it.
                var result = await loads[i].ConfigureAwait(true);
                if (!result.Result(out var series, out var error))
                {
                    Revisions.Add(string.Format(CultureInfo.CurrentCulture, "{0}: {1}", names[i], error.Message));
                    continue;
                }

                if (!series.HasRevisions)
                {
                    Revisions.Add(string.Format(CultureInfo.CurrentCulture, "{0}: no revisions", names[i]));
                    continue;
                }

                // Each vintage is fetched separately after its timestamp.
                foreach (var (timestamp, description) in await series.GetVintageTimestamps().ConfigureAwait(true))
                {
                    var vintage = await series.GetVintage(timestamp).ConfigureAwait(true);
                    // A vintage that comes back null is listed with 0 observations.
                    Revisions.Add(string.Format(CultureInfo.CurrentCulture, "{0}: {1:g} {2} ({3} observations)", names[i], timestamp, description, vintage?.Observations.Count ?? 0));
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception ends the whole listing; lines already added stay in Revisions.
            m_errorSink.ReportError(ex, "Failed to load the series with revisions");
        }
    }
}
