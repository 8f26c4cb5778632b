using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Infrastructure
{
    /// <summary>
    /// Shows the progress of work while the caller waits for it with the dispatcher running; a
    /// cancellation token source, when given, lets the user cancel the work.
    /// </summary>
    public interface IProgressTrackerController
    {
        void ShowProgressTracker(IEnumerable<IProgressTrackable> trackables, string message);

        void ShowProgressTracker(Task task, CancellationTokenSource cancellationTokenSource = null, string message = null);

        /// <summary>
        /// Waits for the task and returns its result; its exception is thrown to the caller.
        /// </summary>
        T Await<T>(Task<T> task, CancellationTokenSource cancellationTokenSource = null, string message = null);

        void Await(Task task, CancellationTokenSource cancellationTokenSource = null, string message = null);

        /// <summary>
        /// As Await, in a popup that shows the progress bar that the work advances.
        /// </summary>
        void AwaitWithPopup(Task task, CancellationTokenSource cancellationTokenSource, string message, ProgressBar progressBar = null);

        bool IsShowingProgressTracker { get; }
    }
}
