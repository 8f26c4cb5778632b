/*
 * Opens an editor dialog for document series and hands each accepted series back as its primary
 * name plus XML text. Both EditSeries overloads make a fresh child container, resolve the dialog
 * view model from it, load the existing names, start an initialization task and pass it to
 * ShowDialog. ShowDialog waits on that task behind a progress tracker; on failure it reports the
 * error and never shows the dialog. Otherwise it hooks Closing so accepted series are serialized
 * before the dialog closes. The child container is disposed once ShowDialog returns.
 */
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.DataSeries;
using ZallaRen.Unity;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.SeriesEditor;
using ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Xml.Linq;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
	public sealed class DocumentSeriesController : IDocumentSeriesController
	{
		private readonly IUnityContainer m_container;
		private readonly ISeriesSerializer m_seriesSerializer;
		private readonly IProgressTrackerController m_progressTracker;
		private readonly IModalDialogHost m_dialogHost;
		private readonly IErrorSink m_errorSink;

		public DocumentSeriesController([NotNull] IUnityContainer container, [NotNull] ISeriesSerializer seriesSerializer, [NotNull] IProgressTrackerController progressTracker, [NotNull] IModalDialogHost dialogHost, [NotNull] IErrorSink errorSink)
		{
			m_container = container;
			m_seriesSerializer = seriesSerializer;
			m_progressTracker = progressTracker;
			m_dialogHost = dialogHost;
			m_errorSink = errorSink;
		}

		/// <summary>
		/// Null or empty series opens a blank new series with createNew true, whatever isNewSeries
		/// says; otherwise the given series load with the caller's isNewSeries flag.
		/// </summary>
		public void EditSeries(IReadOnlyCollection<Series> series, ISet<string> existingPrimaryNames, bool isNewSeries, Action<string, string> saveCallback)
		{
			using (IUnityContainer childContainer = CreateChildContainer())
			{
				DocumentSeriesDialogViewModel viewModel = childContainer.Resolve<DocumentSeriesDialogViewModel>();
				viewModel.InitalizeExistingNames(existingPrimaryNames);
				Task initializationTask = ((series != null && series.Count != 0) ? viewModel.Initialize(series, isNewSeries) : viewModel.Initialize(null, createNew: true));
				ShowDialog(saveCallback, initializationTask, viewModel);
			}
		}

		/// <summary>
		/// A null seriesData opens a blank new series; otherwise the XML is parsed into one series,
		/// which is loaded as existing (createNew false).
		/// </summary>
		public void EditSeries([CanBeNull] string seriesData, ISet<string> existingPrimaryNames, Action<string, string> saveCallback)
		{
			using IUnityContainer childContainer = CreateChildContainer();
			DocumentSeriesDialogViewModel viewModel = childContainer.Resolve<DocumentSeriesDialogViewModel>();
			viewModel.InitalizeExistingNames(existingPrimaryNames);
			Task initializationTask = ((seriesData == null) ? viewModel.Initialize(null, createNew: true) : InitializeDialog(viewModel));
			ShowDialog(saveCallback, initializationTask, viewModel);
			// Because this is an async method, errors from VerifyAccess, XElement.Parse or
			// LoadFromXml are captured in the returned task rather than thrown here, so ShowDialog
			// reports them like any other initialization failure.
			async Task InitializeDialog(DocumentSeriesDialogViewModel _viewModel)
			{
				TaskUtilities.VerifyAccess();
				Series series = m_seriesSerializer.LoadFromXml(XElement.Parse(seriesData), false);
				await _viewModel.Initialize([series], false).ConfigureAwait(continueOnCapturedContext: true);
			}
		}

		private void ShowDialog(Action<string, string> saveCallback, Task initializationTask, DocumentSeriesDialogViewModel viewModel)
		{
			try
			{
				// Initialization must finish before the dialog is shown; if it fails, the method
				// reports the error and returns without showing anything.
				m_progressTracker.Await(initializationTask, null, "Preparing dialog");
			}
			catch (Exception ex)
			{
				ex = ex.UnwrapIfSingle();
				// User errors and other failures go to different sink methods.
				if (ex is UserErrorException exception)
				{
					m_errorSink.ReportUserError(exception);
				}
				else
				{
					m_errorSink.ReportError(ex);
				}
				return;
			}
			// Saving happens only when the dialog result is true; every grouped series in every
			// group is converted and passed to saveCallback, in group order.
			viewModel.Closing += delegate (object sender, CancelEventArgs args)
			{
				TaskUtilities.VerifyAccess();
				if (viewModel.DialogResult == true)
				{
					try
					{
						foreach (SeriesFrequencyGroupViewModel group in viewModel.Groups)
						{
							foreach (GroupedSeriesViewModel groupedSeries in group.Series)
							{
								// Primary names are mapped through the fixed prefix given by this
								// lambda before serialization.
								Series actualSeries = groupedSeries.ToActualSeries((string p) => "ih:mb:doc:" + p, null, Array.Empty<Tuple<string, object>>(), true);
								string value = m_seriesSerializer.SaveToXml(actualSeries, false).ToString();
								saveCallback(actualSeries.PrimaryName, value);
							}
						}
					}
					catch (Exception error)
					{
						m_errorSink.ReportError(error);
						// Cancelling the close keeps the dialog open after a failure, but
						// saveCallback calls already made for earlier series in the loop are not
						// undone.
						args.Cancel = true;
					}
				}
			};
			m_dialogHost.ShowDialog(viewModel);
		}

		/// <summary>
		/// Each call gets its own child container, holding a resolver wrapped around that child
		/// plus one undo manager and one attribute value provider per container, so state does not
		/// carry over between dialogs.
		/// </summary>
		private IUnityContainer CreateChildContainer()
		{
			IUnityContainer unityContainer = m_container.CreateChildContainer();
			try
			{
				UnityContainerAdapter instance = new UnityContainerAdapter(unityContainer);
				unityContainer.RegisterInstance<IResolver>(instance);
				unityContainer.RegisterType<IUndoManager, UndoManager>(new ContainerControlledLifetimeManager());
				unityContainer.RegisterSingleton<IDocumentSeriesAttributeValueProvider, DocumentSeriesAttributeValueProvider>();
				return unityContainer;
			}
			catch (Exception)
			{
				// If any registration throws, the child is disposed before the exception is
				// rethrown, so the caller never receives a half-built container.
				unityContainer.Dispose();
				throw;
			}
		}
	}
}
