/*
 * Publishes an analytics document straight from a chart and reports through its bool result
 * whether publishing went ahead. A document without a source or path is refused. A document with
 * unsaved changes must be saved first, through a Save/Cancel message box. Next, a view model from
 * the factory is initialized while the progress tracker waits on it, then shown as a modal dialog.
 * Only when the dialog returns true does it count the usage and publish a PublishDocumentEvent
 * carrying the view model's document; every other path returns false.
 */
using System;
using System.Threading;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using Belnetor.MainApp.Modules.PublishWebActivity.ViewModels;
using Prism.Events;

namespace Belnetor.MainApp.Modules.PublishWebActivity
{
    public sealed class DirectPublishDocumentController : IDirectPublishDocumentController
    {
        private readonly ILogger m_logger;
        private readonly IUsageCounter m_usageCounter;
        private readonly IModalDialogHost m_dialogHost;
        private readonly IEventAggregator m_eventAggregator;
        private readonly IProgressTrackerController m_progressTracker;
        private readonly IMessageBoxFacade m_messageBox;
        private readonly IErrorSink m_errorSink;
        /// <summary>
        /// The factory supplies a new view model for each Publish call, and the using block
        /// disposes it on every return path.
        /// </summary>
        private readonly Func<PublishDocumentViewModel> m_factory;

        public DirectPublishDocumentController(ILogger logger, IErrorSink errorSink, Func<PublishDocumentViewModel> factory, IModalDialogHost dialogHost,
            IUsageCounter usageCounter, IEventAggregator eventAggregator, IProgressTrackerController progressTracker, IMessageBoxFacade messageBox)
        {
            m_logger = logger;
            m_usageCounter = usageCounter;
            m_dialogHost = dialogHost;
            m_errorSink = errorSink;
            m_factory = factory;
            m_eventAggregator = eventAggregator;
            m_progressTracker = progressTracker;
            m_messageBox = messageBox;
        }

        bool IDirectPublishDocumentController.Publish(AnalyticsDocument document, Guid analysisId,
            IAnalysisInformation information, IPresentationViewModel presentation)
        {
            m_logger.LogDebug("Publishing document directly from chart");

            // Both a source and a path are required; if either is missing, a user error is
            // reported before any save prompt appears.
            if (!document.HasSource || document.Path == null)
            {
                m_errorSink.ReportUserError("Document needs to be saved to our servers before it can be published.");
                return false;
            }

            if (document.IsDocumentDirty)
            {
                // Prompt to save; user needs to click save before proceeding
                var result = m_messageBox.ShowDialog("Document has unsaved changes and must be saved before publishing.",
                    "Unsaved changes", new[]
                    {
                        ("Save", "Save"),
                        ("Cancel", string.Empty)
                    }, "Save", string.Empty, TaskDialogIcon.Warning);

                // Cancel maps to the empty string and a null result is treated the same way, so
                // only the "Save" button reaches document.Save().
                if (string.IsNullOrEmpty(result))
                    return false;

                document.Save();
            }

            using (var viewModel = m_factory())
            {
                var cancellationTokenSource = new CancellationTokenSource();

                try
                {
                    // The source whose token goes to Initialize is also handed to the tracker, and
                    // the checks below read it to tell a cancelled run from a failed one.
                    m_progressTracker.Await(viewModel.Initialize(document, analysisId, information, presentation, cancellationTokenSource.Token),
                        cancellationTokenSource, "Initializing published document");
                }
                catch (UserErrorException e)
                {
                    m_errorSink.ReportUserError(e, "Failed to initialize published document");
                    return false;
                }
                catch (Exception e)
                {
                    // An exception raised after cancellation was requested is taken to be the
                    // cancellation itself, so it is not reported.
                    if (!cancellationTokenSource.IsCancellationRequested)
                    {
                        m_errorSink.ReportError(e, "Failed to initialize published document");
                    }
                    
                    return false;
                }

                // Initialization can finish without throwing even though cancellation was
                // requested; in that case the dialog is not shown.
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    return false;
                }

                // ShowDialog returns a nullable bool, and null counts the same as false, so the
                // document is not published.
                if (m_dialogHost.ShowDialog(viewModel) ?? false)
                {
                    m_usageCounter.Increment("MainApp.PublishWeb.MenuPublish");

                    // Subscribers receive viewModel.Document, which is read here before the using
                    // block disposes the view model.
                    m_eventAggregator.GetEvent<PublishDocumentEvent>().Publish(new PublishDocumentPayload(viewModel.Document));

                    return true;
                }

                return false;
            }
        }
    }
}
