/*
 * Setup progress with only two states: waiting or completed.
 */
namespace ZallaRen.WpfClient.Modules.SeriesProviderSettings
{
    public enum SetupState
    {
        Waiting,
        Completed
    }
}
