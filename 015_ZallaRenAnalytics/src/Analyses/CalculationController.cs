/*
 * Runs one calculation at a time over a tree of calculation nodes and passes its progress,
 * per-node results and completion on as events. CalculateAsync checks and advances a shared state
 * under a lock. It then builds a CalculationTask wired to three private callbacks and awaits it
 * while a status message is pushed. The progress callback moves the state from PendingAnnouncement
 * to PendingCalculation once all nodes are announced, and the completion callback returns it to
 * Idle. An exception from the task sets the state to Error, and no shown code leaves Error, so
 * later calls return the failed snapshot.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// Completion arguments passed from the task to ReportCalculateCompleted and then on to
    /// CalculateCompleted subscribers.
    /// </summary>
    public class CalculationCompletedState : AsyncCompletedEventArgs
    {
        public CalculationCompletedState(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }

    public sealed class CalculationController
    {
        public CalculationController(IErrorSink errorSink, ILogger logger, IStatusMessageManager statusMessageManager,
            IForeground foregroundTaskScheduler, IUsageCounter usageCounter)
        {
            m_errorSink = errorSink;
            m_logger = logger;
            m_statusMessageManager = statusMessageManager;
            m_foregroundTaskScheduler = foregroundTaskScheduler;
            m_usageCounter = usageCounter;
        }

        /// <summary>
        /// The check and the state change share one lock, so a second caller arriving before
        /// completion sees a non-Idle state and gets InvalidOperationException.
        /// </summary>
        public async Task<CalculationResultSnapshot> CalculateAsync(AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot settings, CalculationTreeNode root, CalculationContext calculationContext)
        {
            CalculationTask calculationTask;
            lock (m_lockObject)
            {
                // Error is checked first, so after any failure this method returns Failed instead
                // of throwing.
                if (m_calculationState == CalculationState.Error)
                    return CalculationResultSnapshot.Failed;
                if (m_calculationState != CalculationState.Idle)
                {
                    m_logger.LogWarning("Attempted to start async calculation when it was already in progress");
                    throw new InvalidOperationException("Calculation already in progress");
                }
                m_logger.LogDebug("Starting async calculation");
                m_calculationState = CalculationState.PendingAnnouncement;
                // The local copy is what the finally block disposes and compares, so this call
                // cleans up its own task even if the field has since changed.
                calculationTask = m_calculationTask = new CalculationTask(root, settings, ReportCalculateProgress, ReportNodeCalculated,
                    ReportCalculateCompleted, m_errorSink, m_logger, calculationContext, m_foregroundTaskScheduler, m_usageCounter);
            }

            using (m_statusMessageManager.PushStatusMessage("Calculating..."))
            {
                try
                {
                    // With ConfigureAwait(false), the catch, finally and status-message disposal
                    // may run off the captured context.
                    return await calculationTask.StartAsync().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    m_logger.LogError(e, "Failed to calculate document");
                    // Written outside the lock, so it can overwrite an Idle state set by
                    // ReportCalculateCompleted.
                    m_calculationState = CalculationState.Error;
                    return CalculationResultSnapshot.Failed;
                }
                finally
                {
                    // This call's own task is disposed whether StartAsync succeeded or threw. The field
                    // is cleared only while it still holds that task: a calculation started once
                    // completion set the state to Idle keeps its own task.
                    calculationTask.Dispose();
                    Interlocked.CompareExchange(ref m_calculationTask, null, calculationTask);
                }
            }
        }

        public event EventHandler<CalculationCompletedState> CalculateCompleted;
        public event EventHandler<CalculateProgressChangedEventArgs> CalculateProgressChanged;
        public event EventHandler<PartialCalculationResult> NodeCalculated;

        /// <summary>
        /// The field is read once into a local, so the null check and the cancel act on the same
        /// task; with no task, the call does nothing.
        /// </summary>
        public void CalculateCancelAsync()
        {
            m_logger.LogDebug("Cancel async");
            lock (m_lockObject)
            {
                CalculationTask calculationTask = m_calculationTask;
                if (calculationTask == null)
                    return;
                calculationTask.CalculateCancel();
            }
        }

        /// <summary>
        /// Read without the lock; Idle and Error both report not busy.
        /// </summary>
        public bool CalculateIsBusy
        {
            get
            {
                CalculationState calculationState = m_calculationState;
                return calculationState == CalculationState.PendingAnnouncement ||
                       calculationState == CalculationState.PendingCalculation;
            }
        }

        private void ReportCalculateProgress(CalculateProgressChangedEventArgs state)
        {
            TaskUtilities.VerifyAccess();
            // The unlocked check skips the lock on most reports; the re-check inside it keeps a
            // state already moved to Error or Idle from being overwritten.
            if (m_calculationState == CalculationState.PendingAnnouncement && state.AllAnnounced)
            {
                lock (m_lockObject)
                {
                    if (m_calculationState == CalculationState.PendingAnnouncement)
                        m_calculationState = CalculationState.PendingCalculation;
                }
            }

            // Raised on every report, whether or not the state changed.
            CalculateProgressChanged?.Invoke(this, state);
        }

        private void ReportCalculateCompleted(CalculationCompletedState state)
        {
            TaskUtilities.VerifyAccess();
            m_logger.LogDebug("Calculation completed");
            lock (m_lockObject)
            {
                // Idle is set before the event is raised, so a handler may start the next
                // calculation. That is why the finally block clears the field only by
                // compare-and-swap.
                m_calculationState = CalculationState.Idle;
            }

            CalculateCompleted?.Invoke(this, state);
        }

        private void ReportNodeCalculated(PartialCalculationResult result)
        {
            TaskUtilities.VerifyAccess();
            NodeCalculated?.Invoke(this, result);
        }

        /// <summary>
        /// Reports true when no task is held, such as before the first calculation or after one
        /// finishes.
        /// </summary>
        public bool IsCancelled => m_calculationTask?.CancellationPending ?? true;

        private readonly IErrorSink m_errorSink;
        private readonly IStatusMessageManager m_statusMessageManager;
        private readonly IForeground m_foregroundTaskScheduler;
        private readonly IUsageCounter m_usageCounter;
        private readonly ILogger m_logger;

        private CalculationTask m_calculationTask;

        private readonly object m_lockObject = new object();
        /// <summary>
        /// Volatile because CalculateIsBusy, IsCancelled's callers and ReportCalculateProgress read
        /// it without taking the lock.
        /// </summary>
        private volatile CalculationState m_calculationState = CalculationState.Idle;
    }
}
