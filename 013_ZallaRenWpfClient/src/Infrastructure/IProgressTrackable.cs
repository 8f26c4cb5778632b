using System;
using System.ComponentModel;

namespace ZallaRen.WpfClient.Infrastructure
{
    /// <summary>
    /// Work that the progress tracker starts, follows through ProgressChanged and can cancel.
    /// </summary>
    public interface IProgressTrackable
    {
        event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        void Start();

        void Cancel();
    }
}
