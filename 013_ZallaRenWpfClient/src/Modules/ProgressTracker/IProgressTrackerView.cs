/*
 * Holds two contracts. The first is a progress tracker view bound to ProgressTrackerViewModel that
 * closes with a dialog result. The second is a manager that captures a named action together with
 * its cancellation source until ReleaseCapture, and reports IsCapturing.
 */
using System.Threading;

using ZallaRen.WpfClient.Modules.ProgressTracker.ViewModel;

namespace ZallaRen.WpfClient.Modules.ProgressTracker
{
    public interface IProgressTrackerView : IView<ProgressTrackerViewModel>
    {   
        void Close(bool dialogResult);
    }

    public interface IStatusActionManager
    {
        /// <summary>
        /// Returns a bool rather than nothing, so callers get a success flag for each capture
        /// attempt.
        /// </summary>
        bool SetCapture(string actionName, CancellationTokenSource cancellationTokenSource);
        bool IsCapturing { get; }
        void ReleaseCapture();
        void SetLongLasting();
    }
}
