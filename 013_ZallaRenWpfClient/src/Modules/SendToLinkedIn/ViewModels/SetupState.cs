/*
 * Setup progress: waiting, completed, or ended in an error.
 */
namespace ZallaRen.WpfClient.Modules.SendToLinkedIn.ViewModels
{
    public enum SetupState
    {
        Waiting,
        Completed,
        Error
    }
}
