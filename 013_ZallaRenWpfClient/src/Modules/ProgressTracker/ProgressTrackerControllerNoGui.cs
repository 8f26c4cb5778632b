using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.ProgressTracker
{
    /// <summary>
    /// Progress tracker for runs without a user interface (the published asset factory): it shows
    /// nothing and waits for the work with the dispatcher running, so work that continues on the
    /// dispatcher still completes; a failure is thrown to the caller.
    /// </summary>
    public sealed class ProgressTrackerControllerNoGui : IProgressTrackerController
    {
        public bool IsShowingProgressTracker => false;

        /// <summary>
        /// Starts each trackable and waits until it reports 100 percent.
        /// </summary>
        public void ShowProgressTracker(IEnumerable<IProgressTrackable> trackables, string message)
        {
            var done = trackables.Select(trackable =>
            {
                var completion = new TaskCompletionSource<bool>();
                trackable.ProgressChanged += (s, e) =>
                {
                    if (e.ProgressPercentage >= 100)
                        completion.TrySetResult(true);
                };
                trackable.Start();
                return completion.Task;
            }).ToArray();

            WaitWithDispatcher.Wait(Task.WhenAll(done));
        }

        public void ShowProgressTracker(Task task, CancellationTokenSource cancellationTokenSource = null, string message = null)
        {
            WaitWithDispatcher.Wait(task);
        }

        public T Await<T>(Task<T> task, CancellationTokenSource cancellationTokenSource = null, string message = null)
        {
            WaitWithDispatcher.Wait(task);
            return task.Result;
        }

        public void Await(Task task, CancellationTokenSource cancellationTokenSource = null, string message = null)
        {
            WaitWithDispatcher.Wait(task);
        }

        public void AwaitWithPopup(Task task, CancellationTokenSource cancellationTokenSource, string message, ProgressBar progressBar = null)
        {
            WaitWithDispatcher.Wait(task);
        }
    }
}
