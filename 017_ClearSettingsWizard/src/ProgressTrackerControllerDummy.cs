/*
 * Satisfies the progress-tracker service without showing any progress UI; the bootstrapper
 * registers it as a singleton. The task-based ShowProgressTracker overload blocks the caller until
 * the task finishes while the dispatcher keeps pumping messages, so the window stays responsive.
 */
namespace ClearSettingsWizard
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using ZallaRen.WpfClient.Infrastructure;
    using ZallaRen.WpfClient.Utilities;

    public sealed class ProgressTrackerControllerDummy : IProgressTrackerController
    {
        void IProgressTrackerController.ShowProgressTracker(IEnumerable<IProgressTrackable> trackables, string title)
        {
            throw new NotImplementedException();
        }

        void IProgressTrackerController.ShowProgressTracker(Task task, CancellationTokenSource cts, string title)
        {
            // we show no progress UI now, so just wait for the task with a message pump running
            WaitWithDispatcher.Wait(task);
        }

        public T Await<T>(Task<T> task, CancellationTokenSource cts, string title)
        {
            throw new NotImplementedException();
        }

        public void Await(Task task, CancellationTokenSource cts, string title)
        {
            throw new NotImplementedException();
        }

        public void AwaitWithPopup(Task task, CancellationTokenSource cts, string title, ProgressBar progressBar = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Always false, because this class never opens a tracker window.
        /// </summary>
        bool IProgressTrackerController.IsShowingProgressTracker => false;
    }
}
