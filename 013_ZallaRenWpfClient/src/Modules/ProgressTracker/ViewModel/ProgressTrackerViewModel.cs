using System.Threading;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Modules.ProgressTracker.ViewModel
{
    /// <summary>
    /// What the progress tracker shows while work runs: its message, the progress that the work
    /// advances (none shows an endless bar), and a cancel command when the work can be cancelled.
    /// </summary>
    public sealed class ProgressTrackerViewModel : PropertyChangedBase
    {
        private readonly CancellationTokenSource m_cancellationTokenSource;

        public ProgressTrackerViewModel(string message, CancellationTokenSource cancellationTokenSource, ProgressBar progressBar)
        {
            Message = message;
            ProgressBar = progressBar;
            m_cancellationTokenSource = cancellationTokenSource;
            CancelCommand = new RelayCommand(Cancel, () => CanCancel);
        }

        public string Message { get; }

        public ProgressBar ProgressBar { get; }

        public bool CanCancel => m_cancellationTokenSource != null;

        public ICommand CancelCommand { get; }

        public void Cancel()
        {
            m_cancellationTokenSource?.Cancel();
        }
    }
}
