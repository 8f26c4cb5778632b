using System;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// A data structure that represents information about the change in manuscript data.
    /// </summary>
    public sealed class ManuscriptDataChangedEventArgs: EventArgs
    {
        /// <summary>
        /// Both flags are fixed at construction, so handlers can read them but never change them.
        /// </summary>
        public ManuscriptDataChangedEventArgs(bool isDataReady, bool canceled)
        {
            IsDataReady = isDataReady;
            Canceled = canceled;
        }

        public bool IsDataReady { get; }
        public bool Canceled { get; }
    }
}
