/*
 * Lets the user swap a time series in the active analytics document for the series carried by a
 * replace-series event. A modal dialog, fed with the event title and the document's series, picks
 * the series to replace. The chosen pair is then written to the document as a one-entry
 * replacement map, and errors go to the error sink instead of escaping the async void handler.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public class ReplaceSeriesController
{
    private readonly IModalDialogHost m_dialogHost;
    private readonly ChangeSeriesViewModel m_viewModel;
    private readonly IErrorSink m_errorSink;

    public ReplaceSeriesController(IModalDialogHost dialogHost,
        ChangeSeriesViewModel viewModel, IErrorSink errorSink)
    {
        m_dialogHost = dialogHost;
        m_viewModel = viewModel;
        m_errorSink = errorSink;
    }

    /// <summary>
    ///     Handles the <see cref="ShowReplaceSeriesEvent" />.
    /// </summary>
    /// <param name="payload">The event data.</param>
    /// <param name="documents">Access to active document.</param>
    public async void HandleReplaceSeries(ShowReplaceSeriesEventPayload payload,
        IDocumentCollection documents)
    {
        TaskUtilities.VerifyAccess();

        // Does nothing unless the active document is an active AnalyticsDocument whose manuscript
        // data uses neither embedded series nor embedded lists; the property pattern also fails
        // when ManuscriptData is null.
        if (documents.ActiveDocument is not AnalyticsDocument document
           || document.State != DocumentState.Active
           || document.ManuscriptData is not
           {
               UsesEmbeddedSeries : false, UsesEmbeddedLists: false
           })
        {
            return;
        }

        try
        {
            var cts = new CancellationTokenSource();

            m_viewModel.Source = payload.Title;
            m_viewModel.LoadSeries(document, cts.Token);

            if (m_dialogHost.ShowDialog(m_viewModel) == true)
            {
                // The map keys the dialog's selected series name to the event's primary name, so
                // only that series is replaced; ConfigureAwait(true) resumes on the captured
                // context.
                await document.ManuscriptView.StoreMatchedSeriesInDocument(
                    new SeriesListReplacementDefinition(
                        new Dictionary<string, string>
                        {
                            { m_viewModel.SelectedEntity.PrimaryName, payload.PrimaryName },
                        }))
                    .ConfigureAwait(true);
            }

            // Signals the token given to LoadSeries so work started for the dialog can stop once
            // the dialog has closed, whatever its result.
            cts.Cancel();
        }
        catch (Exception e)
        {
            m_errorSink.ReportUserError(e, "Failed to replace time series with: {0}",
                payload.PrimaryName);
        }
    }
}
