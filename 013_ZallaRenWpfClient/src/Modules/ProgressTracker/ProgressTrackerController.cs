/*
 * Shows a modal progress dialog on the calling thread until a task finishes, then passes on the
 * task's result or exception. Every public entry point goes through Show. Show builds the view
 * model and view, schedules a continuation on the captured synchronization context that closes the
 * view, and blocks in ShowDialog until that happens. Because the continuation needs that context,
 * Show must run on a thread that has one. The Await methods read the outcome only after the dialog
 * has returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ProgressTracker.ViewModel;

namespace ZallaRen.WpfClient.Modules.ProgressTracker
{
    /// <summary>
    /// Shows the progress tracker view modally until the work ends, then hands back the work's
    /// result or throws its exception. Work that has already ended shows nothing. Closing the view
    /// cancels the work when it can be cancelled, and is refused otherwise.
    /// </summary>
    public sealed class ProgressTrackerController : IProgressTrackerController
    {
        private readonly Func<IProgressTrackerView> m_viewFactory;
        private readonly IModalDialogHost m_dialogHost;
        /// <summary>
        /// Counts the open dialogs rather than acting as a flag, so nested trackers keep
        /// IsShowingProgressTracker true until the outermost one closes.
        /// </summary>
        private int m_showing;

        public ProgressTrackerController(Func<IProgressTrackerView> viewFactory, IModalDialogHost dialogHost)
        {
            m_viewFactory = viewFactory;
            m_dialogHost = dialogHost;
        }

        public bool IsShowingProgressTracker => m_showing != 0;

        /// <summary>
        /// Starts each trackable and shows their mean progress until each has reported 100 percent.
        /// </summary>
        public void ShowProgressTracker(IEnumerable<IProgressTrackable> trackables, string message)
        {
            var list = trackables.ToList();
            var progressBar = new ProgressBar();
            // One slot per trackable; the bar shows their mean as a fraction, so 100 and 50 give
            // 0.75.
            var percentages = new int[list.Count];
            var cancellationTokenSource = new CancellationTokenSource();
            var done = list.Select((trackable, i) =>
            {
                var completion = new TaskCompletionSource<bool>();
                // Each handler writes only its own slot, so trackables can report in any order.
                trackable.ProgressChanged += (s, e) =>
                {
                    percentages[i] = e.ProgressPercentage;
                    progressBar.Progress = percentages.Average() / 100;
                    if (e.ProgressPercentage >= 100)
                        completion.TrySetResult(true);
                };
                // Cancelling the source cancels every trackable and marks its completion
                // cancelled, which ends WhenAll and closes the dialog.
                cancellationTokenSource.Token.Register(() =>
                {
                    trackable.Cancel();
                    completion.TrySetCanceled();
                });
                // Each trackable is started inside ToArray, right after its handler is attached,
                // so its first reports are already heard.
                trackable.Start();
                return completion.Task;
            }).ToArray();

            // This overload never reads the combined task after the dialog, so a cancellation
            // raises nothing here.
            Show(Task.WhenAll(done), cancellationTokenSource, message, progressBar);
        }

        public void ShowProgressTracker(Task task, CancellationTokenSource cancellationTokenSource = null, string message = null)
        {
            Await(task, cancellationTokenSource, message);
        }

        public T Await<T>(Task<T> task, CancellationTokenSource cancellationTokenSource = null, string message = null)
        {
            Show(task, cancellationTokenSource, message, null);
            // The dialog returns only once the work has ended, so this call gives the result or
            // rethrows the exception without waiting further.
            return task.GetAwaiter().GetResult();
        }

        public void Await(Task task, CancellationTokenSource cancellationTokenSource = null, string message = null)
        {
            Show(task, cancellationTokenSource, message, null);
            task.GetAwaiter().GetResult();
        }

        public void AwaitWithPopup(Task task, CancellationTokenSource cancellationTokenSource, string message, ProgressBar progressBar = null)
        {
            Show(task, cancellationTokenSource, message, progressBar);
            task.GetAwaiter().GetResult();
        }

        private void Show(Task task, CancellationTokenSource cancellationTokenSource, string message, ProgressBar progressBar)
        {
            // Work that has already ended shows no dialog; the caller's GetResult then reads the
            // outcome directly.
            if (task.IsCompleted)
                return;

            var viewModel = new ProgressTrackerViewModel(message, cancellationTokenSource, progressBar);
            var view = m_viewFactory();
            view.Model = viewModel;
            var window = (Window)view;
            // A close while the work is still running turns into a cancel request, and the dialog
            // stays open until the work really ends.
            window.Closing += (s, e) =>
            {
                if (task.IsCompleted)
                    return;

                e.Cancel = true;
                viewModel.Cancel();
            };

            // Runs on the UI context once the task ends in any state; by then the Closing handler
            // lets the close go through.
            task.ContinueWith(_ => view.Close(true), TaskScheduler.FromCurrentSynchronizationContext());

            Interlocked.Increment(ref m_showing);
            try
            {
                m_dialogHost.ShowDialog(window);
            }
            finally
            {
                Interlocked.Decrement(ref m_showing);
            }
        }
    }
}
