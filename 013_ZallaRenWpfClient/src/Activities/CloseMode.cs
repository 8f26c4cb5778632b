using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Activities
{
    public enum CloseMode
    {
        /// <summary>
        /// Forced asks a target to close without letting the user cancel.
        /// </summary>
        Normal,
        Forced,
        CloseAllDocuments,

        // The names that the callers use for the same modes.
        CanCancel = Normal,
        Default = Normal,
        CloseDocument = Normal,
        Force = Forced,
    }
}
