/*
 * Shows a modal dialog for editing a document's keywords, labels and embed-snapshot flag, and
 * returns the edited values. Label suggestions start loading in the background before the dialog
 * opens, and they are added to the view model once they arrive. On OK the labels replace the
 * keywords, either on a copy of the metadata or on new metadata; any other result returns default,
 * which is (null, false).
 */
using System;
using System.Linq;
using ZallaRen;
using ZallaRen.Communication.DocumentLabels;
using ZallaRen.FileStorage;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.Common;
using ZallaRen.Analytics.Document;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using ZallaRen.Common.Extensions;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public sealed class EditDocumentPropertiesController
{
	private readonly IModalDialogHost m_dialogHost;
	private readonly IErrorSink m_errorSink;
	private readonly Func<EditDocumentPropertiesViewModel> m_dialogFactory;
	private readonly IDocumentLabelsProvider m_labelsProvider;

	public EditDocumentPropertiesController(
		IModalDialogHost dialogHost,
		IErrorSink errorSink,
		Func<EditDocumentPropertiesViewModel> dialogFactory,
		IDocumentLabelsProvider labelsProvider)
	{
		m_dialogHost = dialogHost;
		m_errorSink = errorSink;
		m_dialogFactory = dialogFactory;
		m_labelsProvider = labelsProvider;
	}

	public (FileMetadata? FileMetadata, bool EmbedSnapshotOfInHouseSeries) ShowDialog(
			 FileMetadata? fileMetadata,
			 bool embedInHouseSeries,
			 Version requiredVersion,
			 Mri? documentPath)
	{
		var viewModel = m_dialogFactory();
		// Keywords are joined with ", ", so ["a", "b"] becomes "a, b".
		viewModel.Keywords = fileMetadata?.Keywords is not null ? string.Join(", ", fileMetadata.Keywords) : string.Empty;
		viewModel.EmbedSnapshotOfInHouseSeries = embedInHouseSeries;
		viewModel.RequiredVersion = requiredVersion;
		// Existing keywords are loaded as labels only if there are keywords, and only if at
		// least one keyword is non-empty.
		if (fileMetadata?.Keywords is not null)
		{
			var labels = fileMetadata?.Keywords ?? Enumerable.Empty<string>();
			if (labels.Any(static item => !item.IsNullOrEmpty()))
				viewModel.DocumentLabels.AddRange(labels);
		}

		LoadLabelsSuggestion();
		bool? result = m_dialogHost.ShowDialog(viewModel);
		if (result is true)
		{
			var labels = viewModel.DocumentLabels;
			// When there is no existing metadata, both file times are set to
			// DateTimeOffset.MinValue and only the keywords come from the dialog.
			var metadata = fileMetadata is not null
				? fileMetadata with { Keywords = labels }
				: new FileMetadata(MinFileTime: DateTimeOffset.MinValue, MaxFileTime: DateTimeOffset.MinValue, Keywords: labels);
			return (metadata, viewModel.EmbedSnapshotOfInHouseSeries);
		}

		return default;

		// Is async void and started before the blocking ShowDialog call, so suggestions can arrive
		// while the dialog is open. Any failure is reported as a user error and does not close the
		// dialog.
		async void LoadLabelsSuggestion()
		{
			TaskUtilities.VerifyAccess();
			try
			{
				var labels = await m_labelsProvider.GetDocumentLabelSuggestions(new(documentPath)).ConfigureAwait(true);
				viewModel.DocumentLabelsSuggestions.AddRange(labels);
			}
			catch (Exception ex)
			{
				m_errorSink.ReportUserError(ex, "Failed to load label suggestions");
			}
		}
	}
}
