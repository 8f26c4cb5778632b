/*
 * Opens calculated-series documents in the Analytics activity, saves them and closes them. Edit
 * either reuses a document that is already loaded from the series' path or creates one, then
 * selects the analysis that publishes the series and activates that activity. Open, ReloadFromFile
 * and LoadAutoSave all go through SetupDocument. SetupDocument fills the document's data model and
 * only then wires the document's save and close callbacks to Save and Close. Those two callbacks
 * capture the path and data model that were in use at load time. Both need each calculated series
 * to be present before they write anything.
 */
#nullable enable

using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.MruBrowser;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Activities;
using Prism.Events;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public sealed class EditCalculatedSeriesController : IEditCalculatedSeriesController, ICalculatedSeriesLoader
{
	private readonly IActivityManager m_activityManager;
	private readonly ICalculatedSeriesController m_controller;
	private readonly IErrorSink m_errorSink;
	private readonly IMessageBoxFacade m_messageBoxFacade;
	private readonly IEventAggregator m_eventAggregator;
	private readonly IProgressTrackerController m_progressTrackerController;

	public EditCalculatedSeriesController(
		IActivityManager activityManager,
		ICalculatedSeriesController controller,
		IErrorSink errorSink,
		IMessageBoxFacade messageBoxFacade,
		IEventAggregator eventAggregator,
		IProgressTrackerController progressTrackerController)
	{
		m_activityManager = activityManager;
		m_controller = controller;
		m_errorSink = errorSink;
		m_messageBoxFacade = messageBoxFacade;
		m_eventAggregator = eventAggregator;
		m_progressTrackerController = progressTrackerController;
	}

	/// <summary>
	/// Searches the analysis tree depth first, checking a node before its children, and returns the
	/// id of the first MyCalculatedSeries analysis that has a published channel matching
	/// primaryName; returns null if none matches.
	/// </summary>
	private Guid? FindAnalysisOfSeries(ManuscriptDataModel dataModel, AnalysisViewModel viewModel, string primaryName)
	{
		if (viewModel.AnalysisName == "MyCalculatedSeries" && viewModel.AnalysisId != null)
			foreach (var channel in ((ManuscriptPropertiesBase)dataModel.GetAnalysisProperties(viewModel.AnalysisId.Value)).Channels.ToList())
			{
				MyCalculatedSeriesChannelProperties channelProperties = new MyCalculatedSeriesChannelProperties();
				((ManuscriptPropertiesBase)channel).LoadRecord(channelProperties, dataModel.Converter);

				if (channelProperties.IsPublished)
				{
					// A list channel is matched by its ListId and any other channel by its
					// ChannelName, so a list is found by its list id, never by its channel name.
					string name = channelProperties.IsList ? channelProperties.ListId : channelProperties.ChannelName;
					if (name == primaryName)
						return viewModel.AnalysisId;
				}
			}

		// Child results are checked in order, so the earliest match in the tree wins even if a
		// later sibling matches too.
		foreach (var child in viewModel.Children)
			if (FindAnalysisOfSeries(dataModel, child, primaryName) is { } result)
				return result;

		return null;
	}

	/// <summary>
	/// Is async void, so every failure, including a load or an Add failure, is caught below and
	/// reported instead of reaching the caller.
	/// </summary>
	public async void Edit(string primaryName)
	{
		TaskUtilities.VerifyAccess();
		try
		{
			// Single throws if there is no activity named "Analytics" or more than one; the catch
			// below turns that into a reported file error.
			var analyticsActivity = m_activityManager.Activities.Single(a => a.Name == "Analytics");
			var documentCollection = analyticsActivity.Resolver.Resolve<IDocumentCollection>();

			var path = await m_controller.ConstructPath(primaryName).ConfigureAwait(true);
			// Matching is by loaded path, so opening a series that is already open reuses its
			// document rather than creating a second copy.
			IFileDocument? document = documentCollection.OfType<AnalyticsDocument>().FirstOrDefault(d => d.IsLoadedFromPath(path));
			if (document is null)
			{
				(document, Task loadTask) = Open(path, CancellationToken.None);
				// The load must finish before Add; if it fails, SetupDocument has already disposed
				// the new document and the exception skips Add.
				await loadTask.ConfigureAwait(true);
				try
				{
					documentCollection.Add(document);
				}
				catch (Exception)
				{
					// The document is not yet owned by the collection, so it is disposed here
					// before the exception is rethrown.
					document?.Dispose();
					throw;
				}
			}
			else
			{
				// An open document is reloaded from the file in place, and its save and close
				// callbacks are rewired.
				await SetupDocument(
					path,
					(AnalyticsDocument)document,
					calculatedSeriesDataModel => m_controller.Load(path, calculatedSeriesDataModel, CancellationToken.None)).ConfigureAwait(true);
			}

			var viewModel = document.Resolver.Resolve<IManuscriptViewModel>();
			var dataModel = document.Resolver.Resolve<ManuscriptDataModel>();

			// Only the text after the last colon is used for matching: "abc:def" gives "def", and
			// a name with no colon gives LastIndexOf -1, so Substring(0) keeps the whole name.
			int colonAt = primaryName.LastIndexOf(":", StringComparison.Ordinal);
			string correctPrimaryName = primaryName.Substring(colonAt + 1);

			if (FindAnalysisOfSeries(dataModel, viewModel.AnalysisTreeRoot, correctPrimaryName) is { } selectedAnalysisId)
				viewModel.SelectedAnalysisId = selectedAnalysisId;

			// These steps run only after loading and selection succeed, so a failed open never
			// activates a half-built document.
			document.ShowInDocumentList = true;
			documentCollection.ActiveDocument = document;
			m_activityManager.Activate(analyticsActivity);
		}
		catch (Exception ex)
		{
			m_errorSink.ReportFileError(ex, "Failed to open series");
		}
	}

	/// <summary>
	/// Returns the document at once together with its loading task. The caller must await the task
	/// before using the document, because if the task faults the document is already disposed.
	/// </summary>
	public (IFileDocument, Task) Open(
		Mri path,
		CancellationToken cancellationToken)
	{
		TaskUtilities.VerifyAccess();
		var document = CreateDocument();
		var task = SetupDocument(path, document, calculatedSeriesDataModel => m_controller.Load(path, calculatedSeriesDataModel, cancellationToken));
		return (document, task);
	}

	/// <summary>
	/// Accepts only an AnalyticsDocument and throws InvalidOperationException for any other
	/// document type.
	/// </summary>
	public Task ReloadFromFile(Mri path, IFileDocument document, CancellationToken cancellationToken)
	{
		if (document is AnalyticsDocument analyticsDocument)
			return SetupDocument(path, analyticsDocument, calculatedSeriesDataModel => m_controller.Load(path, calculatedSeriesDataModel, cancellationToken));
		throw new InvalidOperationException("IFileDocument must be of type AnalyticsDocument");
	}

	/// <summary>
	/// The loader ignores the data model and fills the document from the autosave XML instead of
	/// reading the file.
	/// </summary>
	public (IFileDocument, Task) LoadAutoSave(XElement document, Mri path)
	{
		TaskUtilities.VerifyAccess();
		var fileDocument = CreateDocument();
		var task = SetupDocument(path, fileDocument, ignoredCalculatedSeriesDataModel => fileDocument.LoadAutoSaveXml(document));
		return (fileDocument, task);
	}

	/// <summary>
	/// The factory is chosen by the full type name of MyCalculatedSeriesDocumentFactory.
	/// </summary>
	private AnalyticsDocument CreateDocument()
	{
		var analyticsActivity = m_activityManager.Activities.Single(a => a.Name == "Analytics");
		return analyticsActivity.Resolver.Resolve<IDocumentFactory>().Create<AnalyticsDocument>(typeof(MyCalculatedSeriesDocumentFactory).FullName);
	}

	/// <summary>
	/// The loader receives the document's own CalculatedSeriesDataModel, so Open, Edit and
	/// ReloadFromFile all fill the instance that the document resolves.
	/// </summary>
	private async Task SetupDocument(Mri path, AnalyticsDocument document, Func<CalculatedSeriesDataModel, Task> loader)
	{
		TaskUtilities.VerifyAccess();
		document.Path = path;
		// For example, a path whose file name without extension is "growth" gives the name
		// "Calculated: growth".
		document.Name = "Calculated: " + path.FileNameWithoutExtension;

		var analyticsActivity = m_activityManager.Activities.Single(a => a.Name == "Analytics");
		var documentCollection = analyticsActivity.Resolver.Resolve<IDocumentCollection>();
		try
		{
			var calculatedSeriesDataModel = document.Resolver.Resolve<CalculatedSeriesDataModel>();
			await loader(calculatedSeriesDataModel).ConfigureAwait(true);

			// The callbacks are set only after a successful load, so a document that failed to
			// load never gets save or close behaviour.
			document.SaveRequestAction = d => Save(path, document, calculatedSeriesDataModel);
			document.CloseRequestAction = (d, mode) => Close(path, document, calculatedSeriesDataModel, documentCollection, mode);

			document.ManuscriptView.InitializePresentation();
		}
		catch (Exception)
		{
			// Any failure disposes the document, including one that was already open and is being
			// reloaded, and then rethrows.
			document.Dispose();
			throw;
		}
	}

	/// <summary>
	/// Asks about unsaved changes only when the document is dirty and mode is Default; any other
	/// mode closes without prompting or saving.
	/// </summary>
	private CancelResult Close(
		Mri path,
		AnalyticsDocument document,
		CalculatedSeriesDataModel calculatedSeriesDataModel,
		IDocumentCollection documentCollection,
		CloseMode mode)
	{
		TaskUtilities.VerifyAccess();
		if (document.IsDocumentDirty && mode == CloseMode.Default)
		{
			string saveActionTag = "save";
			string discardActionTag = "dontsave";
			string cancelActionTag = string.Empty;
			string result;
			// With no calculated series nothing can be saved, so only discard and cancel are
			// offered.
			if (!calculatedSeriesDataModel.HasAnyCalculatedSeriesInManuscriptProperties())
			{
				result = m_messageBoxFacade.ShowDialog(
					string.Format(
						CultureInfo.CurrentCulture,
						"Can't save changes to {0}.\nThere are no calculated series defined in the document.\n",
						document.Name),
					"Quanovel",
					new (string Label, string Value)[]
					{
						("_Discard changes", discardActionTag),
						("Cancel", cancelActionTag)
					},
					null,
					cancelActionTag,
					TaskDialogIcon.Error);
			}
			else
			{
				result = m_messageBoxFacade.ShowDialog(
					string.Format(
						CultureInfo.CurrentCulture,
						"Do you want to save changes to {0}?",
						document.Name),
					"Quanovel",
					new (string Label, string Value)[]
					{
						("_Save", saveActionTag),
						("Do_n't save", discardActionTag),
						("Cancel", cancelActionTag)
					},
					saveActionTag,
					cancelActionTag,
					TaskDialogIcon.Question);
			}

			// Any result other than cancel or save, meaning discard, falls through and closes
			// without saving.
			if (result == cancelActionTag)
				return CancelResult.Cancel;
			if (result == saveActionTag)
			{
				try
				{
					m_progressTrackerController.Await(
						m_controller.Save(path, calculatedSeriesDataModel, CancellationToken.None),
						null,
						"Saving document");
					m_eventAggregator.GetEvent<InHouseSeriesChangedEvent>().Publish(("mb", null, InHouseSaveResults.Unknown));
				}
				catch (Exception ex)
				{
					// The save failure is unwrapped so that an InvalidOperationException inside a
					// single-item AggregateException is reported as a user error.
					if (ex is AggregateException aggregateException)
						ex = aggregateException.UnwrapIfSingle();
					if (ex is InvalidOperationException)
						m_errorSink.ReportUserError(ex, "Failed to save calculated series document.");
					else
						m_errorSink.ReportError(ex, "Failed to save calculated series document.");

					// Returning Cancel after a failed save keeps the document open, so unsaved
					// edits are not lost.
					return CancelResult.Cancel;
				}
			}
		}

		// A document that still has references is disposed and removed, and
		// DetachAndReloadDocumentEvent is published with it; otherwise it is removed and then
		// disposed by the using block.
		if (document.ReferenceCount > 0)
		{
			if (document.ReferenceCount > 0)
			{
				document.Dispose();
				documentCollection.Remove(document);
				m_eventAggregator.GetEvent<DetachAndReloadDocumentEvent>().Publish(document);
			}
		}
		else
		{
			using (document)
				documentCollection.Remove(document);
		}

		return CancelResult.Ok;
	}

	/// <summary>
	/// Refuses with Cancel when there is no calculated series. Otherwise it waits on the save
	/// through the progress tracker and clears the dirty flag, then announces newly added series
	/// and the in-house change.
	/// </summary>
	private CancelResult Save(Mri path, AnalyticsDocument document, CalculatedSeriesDataModel calculatedSeriesDataModel)
	{
		var documentCancellation = new CancellationTokenSource();
		try
		{
			if (!calculatedSeriesDataModel.HasAnyCalculatedSeriesInManuscriptProperties())
			{
				m_messageBoxFacade.ShowDialog(
					string.Format(
						CultureInfo.CurrentCulture,
						"Can't save {0} because it has no calculated series!",
						document.Name),
					"Quanovel",
					MessageBoxButton.OK,
					MessageBoxImage.Hand);

				return CancelResult.Cancel;
			}

			var task = m_controller.Save(path, calculatedSeriesDataModel, documentCancellation.Token);
			// Handing the token source to the progress tracker is what lets the user cancel; that
			// cancellation is then recognised in the catch below.
			m_progressTrackerController.Await(task, documentCancellation, "Saving document");
			// The dirty flag is cleared only after Await returns without throwing.
			document.ManuscriptData.IsManuscriptDirty = false;
			var addedSeries = calculatedSeriesDataModel.SeriesAddedWhenLastSaved;
			// The event is skipped when SeriesAddedWhenLastSaved is null or empty.
			if (addedSeries?.Any() == true)
				m_eventAggregator.GetEvent<AddRecentExpressionsEvent>().Publish(addedSeries);
			m_eventAggregator.GetEvent<InHouseSeriesChangedEvent>().Publish(("mb", null, InHouseSaveResults.Unknown));
		}
		catch (Exception ex)
		{
			// A cancelled save returns Cancel without reporting any error.
			if (documentCancellation.IsCancellationRequested)
				return CancelResult.Cancel;

			// Unwrapping happens on every exception here. After an error is reported, execution
			// falls through and the method returns Ok.
			switch (ex.UnwrapIfSingle())
			{
				case InvalidOperationException invalidOperationException:
					m_errorSink.ReportUserError(invalidOperationException, "Failed to save calculated series document.");
					break;
				case var unwrappedException:
					m_errorSink.ReportError(unwrappedException, "Failed to save calculated series document.");
					break;
			}
		}

		return CancelResult.Ok;
	}
}
