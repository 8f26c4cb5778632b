/*
 * Read-only settings for automatic updates: an enabled flag, a custom update address and a
 * no-offer flag.
 */
namespace ZallaRen.Analytics.AutomaticUpdates
{
    public interface IAutomaticUpdateConfiguration
    {
        string CustomUpdateAddress { get; }
        bool IsEnabled { get; }
        bool NoUpdateOffer { get; }
    }
}
