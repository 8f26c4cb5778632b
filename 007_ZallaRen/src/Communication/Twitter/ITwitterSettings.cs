/*
 * Holds the writable client token and secret, with a reset to defaults.
 */
namespace ZallaRen.Communication.Twitter
{
    public interface ITwitterSettings
    {
        string ClientToken { get; set; }

        string ClientSecret { get; set; }

        void ResetAllToDefault();
    }
}
