/*
 * Shows the publish dialog for the document at a given path and returns the document the user
 * confirmed, or null. It follows the same steps as the direct chart publisher without the save
 * checks: a new view model from the factory, initialization awaited under the progress tracker
 * with a cancellation source, then a modal dialog. The usage counter is incremented only when the
 * dialog is confirmed.
 */
using System;
using System.Threading;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.PublishDocument;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using Belnetor.MainApp.Modules.PublishWebActivity.ViewModels;

namespace Belnetor.MainApp.Modules.PublishWebActivity
{
	public sealed class PublishDocumentController : IPublishDocumentController
	{
		private readonly IModalDialogHost m_dialogHost;
		private readonly IProgressTrackerController m_progressTrackerController;
		private readonly IErrorSink m_errorSink;
		private readonly IUsageCounter m_usageCounter;
		private readonly Func<PublishDocumentViewModel> m_factory;
		private readonly ILogger m_logger;

		public PublishDocumentController(Func<PublishDocumentViewModel> factory, ILogger logger,
			IUsageCounter usageCounter, IModalDialogHost dialogHost,
			IProgressTrackerController progressTrackerController, IErrorSink errorSink)
		{
			m_factory = factory;
			m_logger = logger;
			m_usageCounter = usageCounter;
			m_dialogHost = dialogHost;
			m_progressTrackerController = progressTrackerController;
			m_errorSink = errorSink;
		}

		IPublishableDocument IPublishDocumentController.ShowDialog(Mri path)
		{
			m_logger.LogDebug("Showing publish document dialog");

			using (var viewModel = m_factory.Invoke())
			{
				var cancellationTokenSource = new CancellationTokenSource();

				try
				{
					m_progressTrackerController.Await(viewModel.Initialize(path, cancellationTokenSource.Token),
						cancellationTokenSource, "Initializing published document");
				}
				catch (UserErrorException e)
				{
					// User errors, unexpected failures and cancellation all end in null; only an
					// unexpected failure that happened without a cancellation request is reported
					// as an error.
					m_errorSink.ReportUserError(e, "Failed to initialize published document");
					return null;
				}
				catch (Exception e)
				{
					if (!cancellationTokenSource.IsCancellationRequested)
					{
						m_errorSink.ReportError(e, "Failed to initialize published document");
					}

					return null;
				}

				if (cancellationTokenSource.IsCancellationRequested)
				{
					return null;
				}

				// A null dialog result counts as dismissal, so the method returns null.
				if (m_dialogHost.ShowDialog(viewModel) ?? false)
				{
					m_usageCounter.Increment("MainApp.PublishWeb.PublishDocument");
					// The document is read before the using block disposes the view model.
					return viewModel.Document;
				}

				return null;
			}
		}
	}
}
