/*
 * Puts the entities passed to Initialize into a new analytics document, as an action-browser
 * command. Execute starts creation on the activity with a new cancellation source and hands both
 * to the progress tracker. It then checks the task's state: a cancelled task ends quietly, a
 * faulted one is reported, and a successful one activates the activity and counts the use.
 * BeginHighlight and EndHighlight mark only the "new document" slot. Initialize must run before
 * Execute, or Names is still null when it is passed to CreateNew.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ActionBrowser.ViewModel;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Actions
{
    public sealed class CreateDocumentAction : IActionCommand, IDontWrapWithReportingActionCommand
    {
        private readonly ILogger m_logger;
        private readonly IErrorSink m_errorSink;
        private readonly IActivityManager m_activityManager;
        private readonly ZallaRen.WpfClient.Activities.IActivity m_activity;
        private readonly IDocumentCollection m_documents;
        private readonly IUsageCounter m_usageCounter;
        private readonly IProgressTrackerController m_progressTrackerController;

        public CreateDocumentAction(ILogger logger, IErrorSink errorSink, IActivityManager activityManager, ZallaRen.WpfClient.Activities.IActivity activity, IDocumentCollection documents, IUsageCounter usageCounter, IProgressTrackerController progressTrackerController)
        {
            m_logger = logger;
            m_errorSink = errorSink;
            m_activityManager = activityManager;
            m_activity = activity;
            m_documents = documents;
            m_usageCounter = usageCounter;
            m_progressTrackerController = progressTrackerController;
        }

        /// <summary>
        /// This is set only through Initialize and passed unchanged to CreateNew.
        /// </summary>
        private IEnumerable<IEntityIdentifier> Names { get; set; }

        /// <summary>
        /// It returns the same instance so the call can be chained onto construction.
        /// </summary>
        public CreateDocumentAction Initialize(IEnumerable<IEntityIdentifier> names)
        {
            Names = names;

            return this;
        }

        public string ActionText => "New document";

        public string ActionDescription => "Adds the selected entities to a new analytics document";

        public string GroupId => "analytics";

        int IActionCommand.Importance => 1;
        bool IActionCommand.SupportCreateNew => false;

        public void Execute(ActionTarget target)
        {
            m_logger.LogDebug($"Executing action. EntityPrimNames={Names}");

            var cts = new CancellationTokenSource();
            // The injected activity is cast to the concrete Activity, so any other IActivity
            // implementation throws here.
            var task = ((Activity) m_activity).CreateNew(Names, true, cts.Token);

            // The tracker receives the cancellation source, which is the only way the creation
            // task given here can be cancelled.
            m_progressTrackerController.ShowProgressTracker(task, cts, "Creating document");

            // A cancelled creation reports nothing, activates nothing and is not counted.
            if (task.IsCanceled)
            {
                return;
            }

            if (task.IsFaulted)
            {
                // Task.Exception is an AggregateException that wraps the underlying failures, and
                // it is passed on as a plain Exception.
                m_errorSink.ReportError((Exception) task.Exception, "Failed to create new document");

                return;
            }

            // Switching to the activity and counting the use happen only when the task is neither
            // cancelled nor faulted.
            m_activityManager.Activate(m_activity);
            m_usageCounter.Increment("MainApp.Actions.CreateDocument");
        }

        public bool CanExecute(
            ActionTarget target)
        {
            // No check on the target is made; the action is always offered.
            return true;
        }

        public void BeginHighlight(
            ActionTarget target)
        {
            // Per-document highlights are cleared first, so only the "new document" slot appears
            // highlighted.
            m_documents.ForEach(doc => doc.IsHighlighted = false);

            m_documents.IsNewHighlighted = true;
            m_activityManager.BeginHighlight(m_activity);
        }

        public void EndHighlight()
        {
            m_documents.IsNewHighlighted = false;
            // This undoes both kinds of highlight, whichever one BeginHighlight set.
            m_documents.ForEach(doc => doc.IsHighlighted = false);
            m_activityManager.EndHighlight(m_activity);
        }
    }
}
