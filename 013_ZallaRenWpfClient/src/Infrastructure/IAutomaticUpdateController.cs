namespace ZallaRen.WpfClient.Infrastructure
{
    /// <summary>
    /// Checks for a newer version of the program; a forced check looks even when the automatic
    /// checks are off or the last one is recent.
    /// </summary>
    public interface IAutomaticUpdateController
    {
        void ForceUpdateCheck();
    }
}
