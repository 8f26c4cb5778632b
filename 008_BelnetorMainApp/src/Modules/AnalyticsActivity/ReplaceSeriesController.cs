/*
 * Lets the user swap one time series in the active analytics document for the series named in a
 * payload. It fills the dialog view model, starts loading the document's series and shows a modal
 * dialog. On confirmation it stores a one-entry replacement map in the document.
 */
using System;
using System.Collections.Generic;
using System.Threading;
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
	private readonly IErrorSink m_errorSink;
	private readonly IModalDialogHost m_dialogHost;

	private readonly ChangeSeriesViewModel m_viewModel;

	public ReplaceSeriesController(IModalDialogHost dialogHost, ChangeSeriesViewModel viewModel, IErrorSink errorSink)
	{
		m_dialogHost = dialogHost;
		m_viewModel = viewModel;
		m_errorSink = errorSink;
	}

	public async void HandleReplaceSeries(ShowReplaceSeriesEventPayload payload, IDocumentCollection documents)
	{
		TaskUtilities.VerifyAccess();

		// Only a Ready analytics document whose manuscript data uses neither embedded series nor
		// embedded lists qualifies; any other active document is ignored without a message.
		if (documents.ActiveDocument is AnalyticsDocument { State: DocumentState.Ready, ManuscriptData: { } manuscriptData } document
			&& !manuscriptData.UsesEmbeddedSeries && !manuscriptData.UsesEmbeddedLists)
		{
			try
			{
				var cts = new CancellationTokenSource();

				m_viewModel.Source = payload.Title;
				m_viewModel.LoadSeries(document, cts.Token);

				if (m_dialogHost.ShowDialog(m_viewModel) == true)
				{
					// Maps the chosen entity's primary name to the payload's; ConfigureAwait(true)
					// resumes on the calling context.
					await document.ManuscriptView.StoreMatchedSeriesInDocument(
										 new SeriesListReplacementDefinition(new Dictionary<string, string?>
										 {
											 { m_viewModel.SelectedEntity!.PrimaryName, payload.PrimaryName }
										 }))
								  .ConfigureAwait(true);
				}

				// Cancels the series load once the dialog is closed, in case it is still running.
				cts.Cancel();
			}
			catch (Exception ex)
			{
				// The method is async void, so catching here keeps failures from escaping to the
				// synchronization context.
				m_errorSink.ReportUserError(ex, "Failed to replace time series with: {0}", payload.PrimaryName);
			}
		}
	}
}
